// Stand-in for EasyTouch's Gesture: what one touch event carries.
using UnityEngine;

public class Gesture
{
	/// <summary>Screen pixels, origin at the bottom left, y up.</summary>
	public Vector2 position;
	public Vector2 deltaPosition;
	public EasyTouch.SwipeType swipe;
	public GameObject pickObject;

	public Vector3 GetTouchToWordlPoint(float z)
	{
		return Camera.main.ScreenToWorldPoint(new Vector3(position.x, position.y, z));
	}
}
