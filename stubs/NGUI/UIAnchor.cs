// Stand-in for NGUI's UIAnchor: no member of its own is used; it anchors nothing.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
}
