/*
 * A component whose Start and Update are empty, so it does nothing at runtime.
 */
using UnityEngine;

public class GUIGameMessageManager : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
