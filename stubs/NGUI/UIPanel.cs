// Stand-in for NGUI's UIPanel: keeps its clip offset, which the game and UIScrollView move
// together with transform.localPosition; nothing is clipped or drawn.
using UnityEngine;

public class UIPanel : UIRect
{
	public Vector2 clipOffset { get; set; }
}
