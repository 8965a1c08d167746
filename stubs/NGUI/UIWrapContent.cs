// Stand-in for NGUI's UIWrapContent: keeps the item size the game reads and, as NGUI does while its
// panel (on its own object or the parent) scrolls, moves each child by whole rounds (child count x
// itemSize) along the scroll view's axis so that it stays within half a round of the panel's clip centre.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;

	void Update()
	{
		UIPanel panel = GetComponent<UIPanel>() ?? (transform.parent != null ? transform.parent.GetComponent<UIPanel>() : null);
		if (panel == null || transform.childCount == 0)
		{
			return;
		}
		UIScrollView view = panel.GetComponent<UIScrollView>();
		bool vertical = view != null && view.movement == UIScrollView.Movement.Vertical;
		float round = itemSize * transform.childCount;
		Vector2 centre = panel.clipOffset - (panel.transform == transform ? Vector2.zero : (Vector2)transform.localPosition);
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			Vector3 p = child.localPosition;
			float d = vertical ? p.y - centre.y : p.x - centre.x;
			float shift = Mathf.Floor(d / round + 0.5f) * round;
			child.localPosition = vertical ? new Vector3(p.x, p.y - shift, p.z) : new Vector3(p.x - shift, p.y, p.z);
		}
	}
}
