// Stand-in for NGUI's UISprite: keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UISprite : UIRect
{
	public string spriteName { get; set; } = "";

	public UIAtlas atlas { get; set; }

	public Color color { get; set; } = Color.white;
}
