// Stand-in for NGUI's UIScrollView: the host's drags move the UIPanel on the same GameObject along
// one axis (localPosition and clipOffset mirrored); after release the panel glides while
// currentMomentum dies away, so the menus' snap code runs.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	// Momentum is kept per frame in world units; it shrinks by Decay a frame and the panel glides by
	// Glide times it, so a release glides about one last drag step in all before it stops.
	const float Decay = 0.9f;
	const float Glide = 0.1f;
	const float Still = 0.0005f;

	public Movement movement = Movement.Horizontal;

	/// <summary>The last drag step in world units along the axis, dying away after release.</summary>
	public Vector3 currentMomentum { get; set; }

	bool _dragging;

	/// <summary>The first live scroll view that is enabled and active in the hierarchy, or null.</summary>
	public static UIScrollView active
	{
		get
		{
			foreach (GameObject go in Runtime.objects)
			{
				if (go == null || !go.activeInHierarchy)
				{
					continue;
				}
				UIScrollView view = go.GetComponent<UIScrollView>();
				if (view != null && view.enabled)
				{
					return view;
				}
			}
			return null;
		}
	}

	/// <summary>A finger step of screenDelta pixels: moves the panel along the axis only.</summary>
	public void Drag(Vector2 screenDelta)
	{
		if (!enabled || !gameObject.activeInHierarchy)
		{
			return;
		}
		Vector3 world = new Vector3(screenDelta.x, screenDelta.y, 0f) * (1f / Camera.pixelsPerUnit);
		world = movement == Movement.Horizontal ? new Vector3(world.x, 0f, 0f) : new Vector3(0f, world.y, 0f);
		_dragging = true;
		currentMomentum = world;
		Move(world);
	}

	/// <summary>The finger lifts: from the next frame the panel glides on its momentum.</summary>
	public void Release()
	{
		_dragging = false;
	}

	void Update()
	{
		Vector3 m = currentMomentum;
		if (m.x == 0f && m.y == 0f && m.z == 0f)
		{
			return;
		}
		m = m * Decay;
		if (Mathf.Abs(m.x) < Still && Mathf.Abs(m.y) < Still)
		{
			m = Vector3.zero;
		}
		currentMomentum = m;
		if (!_dragging)
		{
			Move(m * Glide);
		}
	}

	/// <summary>Moves the panel by a world offset and the clip offset the other way, in local units.</summary>
	void Move(Vector3 world)
	{
		Vector3 scale = transform.parent != null ? transform.parent.lossyScale : Vector3.one;
		Vector3 local = new Vector3(scale.x != 0f ? world.x / scale.x : 0f, scale.y != 0f ? world.y / scale.y : 0f, 0f);
		transform.localPosition = transform.localPosition + local;
		UIPanel panel = GetComponent<UIPanel>();
		if (panel != null)
		{
			panel.clipOffset = panel.clipOffset - new Vector2(local.x, local.y);
		}
	}
}
