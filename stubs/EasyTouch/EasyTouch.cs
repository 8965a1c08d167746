// Stand-in for EasyTouch (Hedgehog Team): the host feeds one finger through TouchDown, TouchMove
// and TouchUp, and this raises EasyTouch's static events with a Gesture, as the library would. A
// touch that began on a pickable object drags it; one that began on nothing swipes.
using UnityEngine;

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType { None, Left, Right, Up, Down, Other }

	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void DragStartHandler(Gesture gesture);
	public delegate void DragHandler(Gesture gesture);
	public delegate void DragEndHandler(Gesture gesture);
	public delegate void SwipeStartHandler(Gesture gesture);
	public delegate void SwipeHandler(Gesture gesture);
	public delegate void SwipeEndHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchUpHandler On_TouchUp;
	public static event DragStartHandler On_DragStart;
	public static event DragHandler On_Drag;
	public static event DragEndHandler On_DragEnd;
	public static event SwipeStartHandler On_SwipeStart;
	public static event SwipeHandler On_Swipe;
	public static event SwipeEndHandler On_SwipeEnd;

	static bool _down;
	static bool _moved;
	static bool _onObject;
	static GameObject _picked;
	static Vector2 _start;
	static Vector2 _last;
	static Vector2 _lastDelta;

	/// <summary>
	/// The active object with an enabled collider under a screen point, nearest the camera
	/// (smallest world z); null if none. EasyTouch's pickable layers leave out NGUI's UI layer (5);
	/// ui picks on that layer only, as NGUI's camera does for its clicks.
	/// </summary>
	public static GameObject Pick(Vector2 screen, bool ui = false)
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return null;
		}
		Vector3 point = camera.ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f));
		GameObject best = null;
		float bestZ = 0f;
		foreach (GameObject go in Runtime.objects)
		{
			if (go == null || !go.activeInHierarchy || (go.layer == 5) != ui)
			{
				continue;
			}
			Collider box = go.GetComponent<Collider>();
			if (box == null || !box.enabled)
			{
				continue;
			}
			Vector3 centre = box.transform.position + box.center;
			Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) * 0.5f;
			if (Mathf.Abs(point.x - centre.x) > Mathf.Abs(half.x) || Mathf.Abs(point.y - centre.y) > Mathf.Abs(half.y))
			{
				continue;
			}
			if (best == null || centre.z < bestZ)
			{
				best = go;
				bestZ = centre.z;
			}
		}
		return best;
	}

	/// <summary>A finger goes down at a screen point: On_TouchStart with what it touched.</summary>
	public static void TouchDown(Vector2 p)
	{
		_down = true;
		_moved = false;
		_picked = Pick(p);
		_onObject = _picked != null;
		_start = _last = p;
		_lastDelta = Vector2.zero;
		if (On_TouchStart != null)
		{
			On_TouchStart(Make(p, Vector2.zero, SwipeType.None));
		}
	}

	/// <summary>
	/// The finger moves to p: the first move starts a drag (began on an object) or a swipe, then each
	/// move raises On_Drag or On_Swipe with that step's delta and direction.
	/// </summary>
	public static void TouchMove(Vector2 p)
	{
		if (!_down)
		{
			return;
		}
		Vector2 delta = p - _last;
		if (delta.x == 0f && delta.y == 0f)
		{
			return;
		}
		SwipeType direction = Direction(delta);
		if (!_moved)
		{
			_moved = true;
			Gesture first = Make(_start, Vector2.zero, direction);
			if (_onObject)
			{
				if (On_DragStart != null)
				{
					On_DragStart(first);
				}
			}
			else if (On_SwipeStart != null)
			{
				On_SwipeStart(first);
			}
		}
		_last = p;
		_lastDelta = delta;
		Gesture step = Make(p, delta, direction);
		if (_onObject)
		{
			if (On_Drag != null)
			{
				On_Drag(step);
			}
		}
		else if (On_Swipe != null)
		{
			On_Swipe(step);
		}
	}

	/// <summary>
	/// The finger lifts at p (a last move first if p differs): On_DragEnd or On_SwipeEnd if it moved,
	/// with the direction from start to end, then On_TouchUp.
	/// </summary>
	public static void TouchUp(Vector2 p)
	{
		if (!_down)
		{
			return;
		}
		TouchMove(p);
		_down = false;
		SwipeType overall = _moved ? Direction(p - _start) : SwipeType.None;
		if (_moved)
		{
			Gesture end = Make(p, _lastDelta, overall);
			if (_onObject)
			{
				if (On_DragEnd != null)
				{
					On_DragEnd(end);
				}
			}
			else if (On_SwipeEnd != null)
			{
				On_SwipeEnd(end);
			}
		}
		if (On_TouchUp != null)
		{
			On_TouchUp(Make(p, _lastDelta, overall));
		}
		_picked = null;
	}

	/// <summary>Up, Down, Left or Right when one axis is at least twice the other; else Other.</summary>
	static SwipeType Direction(Vector2 d)
	{
		float ax = Mathf.Abs(d.x);
		float ay = Mathf.Abs(d.y);
		if (ax == 0f && ay == 0f)
		{
			return SwipeType.None;
		}
		if (ax >= 2f * ay)
		{
			return d.x > 0f ? SwipeType.Right : SwipeType.Left;
		}
		if (ay >= 2f * ax)
		{
			return d.y > 0f ? SwipeType.Up : SwipeType.Down;
		}
		return SwipeType.Other;
	}

	static Gesture Make(Vector2 position, Vector2 delta, SwipeType swipe)
	{
		Gesture g = new Gesture();
		g.position = position;
		g.deltaPosition = delta;
		g.swipe = swipe;
		g.pickObject = _picked;
		return g;
	}
}
