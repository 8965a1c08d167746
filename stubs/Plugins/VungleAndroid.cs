// Stand-in for the Vungle video-ads plug-in (Android): an ad plays at once, blank, and is reported
// watched to the end.
using UnityEngine;

public static class VungleAndroid
{
	const double AdSeconds = 30;

	public static void init(string appId)
	{
		Runtime.Say("ads: init");
	}

	public static void setAdOrientation(VungleAdOrientation orientation)
	{
		Runtime.Say("ads: orientation " + orientation);
	}

	public static void playAd(bool incentivized, string user)
	{
		Runtime.Say("ads: video played to the end (" + AdSeconds + " s)");
		VungleAndroidManager.RaiseAdPlayed(AdSeconds);
	}
}
