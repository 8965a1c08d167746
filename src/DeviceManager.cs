using UnityEngine;

/// <summary>
/// Holds a device generation that starts as Unknown; anything set later comes from outside.
/// </summary>
public class DeviceManager : MonoBehaviour
{
	iPhoneGeneration _generation;
	public iPhoneGeneration generation
	{
		get{ return _generation; }
		set{ _generation = value; }
	}

	// Use this for initialization
	public void KInitialize()
	{
		_generation = iPhoneGeneration.Unknown;
	}
	
	// Update is called once per frame
	public void KUpdate()
	{
	   
	}
}
