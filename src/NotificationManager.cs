/*
 * Schedules Android local notifications when the app pauses and cancels them on resume, at
 * startup, or whenever they are turned off. A flag kept in PlayerPrefs gates all scheduling, and
 * Awake publishes the component as the static Instance. On pause it queues a one-shot puzzle
 * reminder six hours out, a daily-challenge reminder repeating every 24 hours at the noon hour,
 * and a login reminder repeating daily at the 8 o'clock hour. Ids 1, 2 and 3 link each scheduled
 * notification to CleanNotification.
 */
using UnityEngine;
using System;
public class NotificationManager : MonoBehaviour {
	public const string Title = "Word Joy";

	public const string Daily = "A new Daily Challenge is ready for you! Accept it now!";

	public const string Puzzle1 = "The \'";

	public const string  Puzzle2 = "\' word is in the oven tray!";

	public const string  Login = "Log in to receive rewards!";

	public static NotificationManager Instance;

	private bool isShow = false;

	public bool IsShow
	{
		get{
			// The getter rereads PlayerPrefs on every call and treats a missing key as enabled
			// (1).
			isShow =  PlayerPrefs.GetInt("IsShowNoti",1) > 0;
			return isShow;
		}
		set{

			isShow = value;

			if (value == true) {
				PlayerPrefs.SetInt("IsShowNoti",1);
			}else{
				PlayerPrefs.SetInt("IsShowNoti",0);
			}

		}
	}

	/// <summary>
	/// Builds today's date at the given hour with minutes and seconds at zero, then forwards it to
	/// the DateTime overload; an hour outside 0 to 23 makes the DateTime constructor throw.
	/// </summary>
	public static void NotificationMessage(string message, int hour, bool isRepeatDay)
	{
		int year = DateTime.Now.Year;
		int month = DateTime.Now.Month;
		int day = DateTime.Now.Day;
		
		DateTime newDate = new DateTime (year, month, day,hour,0,0);

		NotificationMessage(message, newDate, isRepeatDay);
	}

	public static void NotificationMessage(string message, DateTime newDate, bool isRepeatDay){

	}

	void Awake()
	{
		DebugConfig.ExportLog ("NotificationManager");
		Instance = this;
		// Assigning through the setter writes the flag back, so the key exists after the first
		// launch.
		IsShow =  PlayerPrefs.GetInt("IsShowNoti",1) > 0;

		CleanNotification ();
	}

	void OnApplicationPause(bool paused) {

		// When notifications are turned off, pending ones are cancelled on both pause and resume.
		if (IsShow == false) {
			CleanNotification();
			return;
		}
		if(paused){
			
			LevelData data = LevelHelper.GetNextLevelData();
			// The word quoted in the puzzle reminder is the last answer of the next level.
			string s = data.answers[data.answersCount - 1];
			LocalNotificationAndroid.SendNotification(1, new TimeSpan(6,0,0), Title, Puzzle1+s+Puzzle2, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");

			// The daily reminder is scheduled only while CurrentIndex is below 5 and the player's
			// level has reached the unlock level.
			if(DailyChallengeManager.Instance.CurrentIndex < 5 && UserInfoManager.Instance.userInfo.level >= GameServerConfigInfoManager.Instance.Get_DC_UnlockLevel())
			{
				if(DateTime.Now.Hour >= 12){
					// Minutes are not subtracted, so the reminder fires at 12 plus the current
					// minutes: at 15:xx the delay is 24-(15-12)=21 hours, and at 12:xx it is a
					// full day.
					LocalNotificationAndroid.SendRepeatingNotification(2, new TimeSpan(24 - (DateTime.Now.Hour - 12),0,0), new TimeSpan(24,0,0), Title, Daily, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
				}
				else{
					LocalNotificationAndroid.SendRepeatingNotification(2, new TimeSpan(12 - DateTime.Now.Hour,0,0), new TimeSpan(24,0,0), Title, Daily, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
				}
			}
		
			// The same scheme applies for 8 o'clock: at 6:xx the delay is 8-6=2 hours, and at
			// 20:xx it is 24-12=12 hours.
			if(DateTime.Now.Hour >= 8){
				LocalNotificationAndroid.SendRepeatingNotification(3, new TimeSpan(24 -(DateTime.Now.Hour - 8),0,0), new TimeSpan(24,0,0), Title, Login, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");
			}
			else{
				LocalNotificationAndroid.SendRepeatingNotification(3, new TimeSpan(8 - DateTime.Now.Hour,0,0), new TimeSpan(24,0,0), Title, Login, new Color32(0xff, 0x44, 0x44, 255), true, true, true, "app_icon");	
			}

		}else{
			CleanNotification();
		}
	}

	void CleanNotification()
	{
		 LocalNotificationAndroid.CancelNotification(1);
		LocalNotificationAndroid.CancelNotification(2);
		 LocalNotificationAndroid.CancelNotification(3);
	}

}
