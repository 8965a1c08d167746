// Stand-in for NGUI's UITexture: keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UITexture : UIRect
{
	public Texture mainTexture { get; set; }

	public Rect uvRect { get; set; } = new Rect(0f, 0f, 1f, 1f);

	public int depth { get; set; }

	public Color color { get; set; } = Color.white;
}
