// Stand-in for NGUI's UIRect, the base of widgets and panels: only finds the rect it sits in.
using UnityEngine;

public class UIRect : MonoBehaviour
{
	/// <summary>The nearest UIRect on an ancestor GameObject, or null.</summary>
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect rect = t.GetComponent<UIRect>();
				if (rect != null)
				{
					return rect;
				}
			}
			return null;
		}
	}
}
