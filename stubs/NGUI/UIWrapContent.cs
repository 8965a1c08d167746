// Stand-in for NGUI's UIWrapContent: keeps the item size the game reads; it wraps nothing.
using UnityEngine;

public class UIWrapContent : MonoBehaviour
{
	public int itemSize = 100;
}
