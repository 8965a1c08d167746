// Stand-in for Prime31's Etcetera plug-in (Android): dialogs and review prompts are only told;
// notifications are recorded, and the host delivers the next one as the phone would.
using System.Collections.Generic;
using UnityEngine;

public static class EtceteraAndroid
{
	/// <summary>The notifications waiting, in the order they were scheduled.</summary>
	public static List<(long seconds, string title, string subtitle, string extraData, int requestCode)> scheduled =
		new List<(long seconds, string title, string subtitle, string extraData, int requestCode)>();

	public static void showProgressDialog(string title, string message)
	{
		Runtime.Say("dialog: progress '" + title + "' shown: " + message);
	}

	public static void hideProgressDialog()
	{
		Runtime.Say("dialog: progress hidden");
	}

	public static void askForReviewNow(string title, string message, bool isCustomStyle)
	{
		Runtime.Say("review prompt: " + title + " " + message);
	}

	public static void scheduleNotification(long secondsFromNow, string title, string subtitle, string tickerText, string extraData, int requestCode)
	{
		scheduled.Add((secondsFromNow, title, subtitle, extraData, requestCode));
		Runtime.Say("notification scheduled in " + secondsFromNow + " s: " + title + " " + subtitle + " (" + extraData + ")");
	}

	public static void cancelAllNotifications()
	{
		scheduled.Clear();
		Runtime.Say("notifications: all cancelled");
	}

	public static void checkForNotifications()
	{
		Runtime.Say("notifications: checked");
	}

	/// <summary>
	/// The phone delivers the earliest waiting notification: it is removed and
	/// notificationReceivedEvent gets its extraData. False when none is waiting.
	/// </summary>
	public static bool DeliverNext()
	{
		if (scheduled.Count == 0)
		{
			return false;
		}
		int next = 0;
		for (int i = 1; i < scheduled.Count; i++)
		{
			if (scheduled[i].seconds < scheduled[next].seconds)
			{
				next = i;
			}
		}
		var n = scheduled[next];
		scheduled.RemoveAt(next);
		Runtime.Say("notification delivered: " + n.title + " " + n.subtitle + " (" + n.extraData + ")");
		EtceteraAndroidManager.RaiseNotificationReceived(n.extraData);
		return true;
	}
}
