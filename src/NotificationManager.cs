using UnityEngine;

/// <summary>
/// Schedules comeback reminders and credits 1000 coins whenever a notification is delivered to the
/// app.
/// </summary>
public class NotificationManager : MonoBehaviour
{ 
	//--------------------------------------
	// INITIALIZATION
	//--------------------------------------
	
	void Start()
	{
		// listen for notifications as they are arriving
		EtceteraAndroidManager.notificationReceivedEvent += EtceteraAndroidNotificationEvent;
		
		// check for any notifications that arrived when the app wasnt running
		EtceteraAndroid.checkForNotifications();
		
		// Kept across scene loads so the notification handler stays subscribed and the pause
		// callback keeps firing.
		DontDestroyOnLoad(transform.gameObject);
		
		//Reschedule all notifications
		ScheduleNotifications();
	}
	
	//--------------------------------------
	void Update()
	{
	}
	//--------------------------------------
	
	void EtceteraAndroidNotificationEvent(string extraData)
	{
		// Every notification received adds 1000 coins, whatever extraData it carries.
		PlayerInfo.instance.SetPlayerInfo(PlayerInfo.PlayerInfoType.COINS, PlayerInfo.instance.GetPlayerInfo(PlayerInfo.PlayerInfoType.COINS) + 1000);
	}
	
	void OnApplicationPause(bool pause)
	{
		// check for any notifications that arrived when the app wasnt running
		EtceteraAndroid.checkForNotifications();
		// Rescheduling on both pause and resume pushes each reminder back out to a full 3, 7 or 30
		// days from now.
		ScheduleNotifications();
	}
	//--------------------------------------
	
	public void ScheduleNotifications()
	{
		//Cancel all notifications
		EtceteraAndroid.cancelAllNotifications();
		//Schedule notifications
		long totalSeconds = (long)(System.DateTime.Now.AddDays(3) - System.DateTime.Now).TotalSeconds;
		// Every existing notification is cancelled before this, so the three reminders never stack
		// up. Delays are in seconds; for 3 days that is 259200.
		EtceteraAndroid.scheduleNotification(
			totalSeconds,
			"Haven't seen you in a while!",
			"Come play and get 1000 free coins!",
			" ",
			"3",
			1
		);
		
		totalSeconds = (long)(System.DateTime.Now.AddDays(7) - System.DateTime.Now).TotalSeconds;
		EtceteraAndroid.scheduleNotification(
			totalSeconds,
			"Haven't seen you in a while!",
			"Come play and get 1000 free coins!",
			" ",
			"7",
			2
		);
		totalSeconds = (long)(System.DateTime.Now.AddDays(30) - System.DateTime.Now).TotalSeconds;
		EtceteraAndroid.scheduleNotification(
			totalSeconds,
			"Haven't seen you in a while!",
			"Come play and get 1000 free coins!",
			" ",
			"30",
			3
		);
	}
	//--------------------------------------
}
