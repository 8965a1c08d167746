// Stand-in for NGUI's UILabel: keeps what the game sets; nothing is drawn.
using UnityEngine;

public class UILabel : UIRect
{
	public string text { get; set; } = "";

	public Color color { get; set; } = Color.white;
}
