/*
 * Holds a global scale factor, which Awake resets to 1.
 */
using UnityEngine;

public class Constants : MonoBehaviour
{
	public static float retinaMultiplier;

	void Awake ()
	{
		retinaMultiplier = 1.0f;
	}
}
