// Stand-in for NGUI's TweenAlpha: the game only declares a field of this type; it does nothing.
using UnityEngine;

public class TweenAlpha : MonoBehaviour
{
}
