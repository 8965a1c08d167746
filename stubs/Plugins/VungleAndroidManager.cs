// Stand-in for Vungle's VungleAndroidManager: the ad events, raised by the VungleAndroid stand-in
// inside playAd.
using System;
using UnityEngine;

public class VungleAndroidManager : MonoBehaviour
{
#pragma warning disable CS0067 // onCachedAdAvailableEvent: never raised by the stand-in
	public static event Action onAdStartEvent;
	public static event Action onAdEndEvent;
	public static event Action onCachedAdAvailableEvent;
	public static event Action<double, double> onVideoViewEvent;

	/// <summary>Start, the view (watched the whole length), then the end.</summary>
	internal static void RaiseAdPlayed(double length)
	{
		if (onAdStartEvent != null)
		{
			onAdStartEvent();
		}
		if (onVideoViewEvent != null)
		{
			onVideoViewEvent(length, length);
		}
		if (onAdEndEvent != null)
		{
			onAdEndEvent();
		}
	}
}
