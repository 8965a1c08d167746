/*
 * Starts a session when the component starts, and sets a shared static flag once
 * playerAuthenticated is called.
 */
using UnityEngine;

public class GameCenterHandler : MonoBehaviour
{
	
	public static bool isPlayerAuthenticated = false;
	
	void Start()
	{
		Debug.Log("going for auth");
		FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
	}

	void OnEnable()
	{
			
	}

	void OnDisable()
	{
	}

	public void playerAuthenticated()
	{
		isPlayerAuthenticated = true;		
	}
}
