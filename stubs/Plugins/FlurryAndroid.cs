// Stand-in for the Flurry analytics plug-in (Android): it only tells that a session started.
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey, bool arg1, bool arg2)
	{
		Runtime.Say("analytics: session started");
	}
}
