// Stand-in for Prime31's EtceteraAndroidManager: the event a delivered notification raises.
using System;
using UnityEngine;

public class EtceteraAndroidManager : MonoBehaviour
{
	public static event Action<string> notificationReceivedEvent;

	internal static void RaiseNotificationReceived(string extraData)
	{
		if (notificationReceivedEvent != null)
		{
			notificationReceivedEvent(extraData);
		}
	}
}
