/*
 * Schedules local notifications from the notification content table. AddNotificationByType walks
 * each subtype of a type, picks one random entry per subtype, localizes its text and adds the
 * caller's offset to its delay; reminders may instead use the highest unlocked level's text a day
 * later. Several entry points return early unless isIOS holds, and cancelling resets the app icon
 * badge through a native call.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public class Notification
{
	/// <summary>
	/// Type codes passed as notifType; AddNotificationByType uses them to look up subtypes and
	/// content rows.
	/// </summary>
	public const int NotifType_Predefined = 1;
	public const int NotifType_Reminder = 2;
	
	public const int NotifType_DailyReward = 3;
	public const int NotifType_Skill = 4;
	public const int NotifType_Praying = 5;
	public const int NotifType_Energy = 6;
	
	public static void AddNotification (string title, string content, int seconds, int notifType, int notifValue = -1)
	{
	}
	
	public static void AddNotificationByType (int notifType, int seconds = 0)
	{
        if (!isIOS)
            return;
        NotificationContentTable notifTable = 
			(NotificationContentTable)Configurations.Instance.GetTabelByTabelType (ConfigType.NotificationContentTable);
		foreach (int temp in notifTable.getSubTypeListByType(notifType))
		{		
			// Reminder subtype 1 is swapped half the time for the max-level reminder, since
			// Random.Range(0, 2) yields 0 or 1.
			if (notifType == NotifType_Reminder && temp == 1 && Random.Range (0, 2) > 0)
			{
				AddNotificationByMaxLevel ();
				continue;
			}
				
			List<NotificationContent> notifContentList = notifTable.getNotifContentListByTypeAndSubType (notifType, temp);

			// The int overload excludes the upper bound, so num is a valid index whenever the list
			// is non-empty.
			int num = Random.Range (0, notifContentList.Count);
			
			NotificationContent item = notifContentList [num];
			
			string title = TextLocalization.GetText("UI_Notifi_Skill_Action_String");
			string content = TextLocalization.GetText(item.textLocKey);
			// For example, a table delay of 3600 with seconds set to 600 schedules the
			// notification at 4200 seconds.
			int second = item.second;
			second = second + seconds;			// 增加偏移量
			
			AddNotification (title, content, second, notifType);
		}
	}
	
	public static void AddNotificationByMaxLevel ()
	{
		LevelConfigTable levelConfigTable = (LevelConfigTable)Configurations.Instance.GetTabelByTabelType (ConfigType.LevelConfig);
		LevelConfig levelConfig = levelConfigTable.GetLevelConfigByLevelID (levelConfigTable.maxUnlockMapLevel);
		
		string title = TextLocalization.GetText ("UI_Notifi_Skill_Action_String");
		string content = TextLocalization.GetText (levelConfig.notifText);
		
		int second = 1 * 24 * 3600;			// 一天后
		AddNotification (title, content, second, Notification.NotifType_Reminder);
	}
	
	public static void ResetReminderNotif()
	{
        if (!isIOS)
            return;
		CancelByType (Notification.NotifType_Reminder);
		AddNotificationByType (Notification.NotifType_Reminder);
	}
	
	public static void CancelByType (int typeToCancel)
	{
        if (!isIOS)
            return;
		SetBadgeNumber (0);
	}
	
	public static void CancelAll ()
	{
	}
	
	public static void DebugAllNotif ()
	{
        if (!isIOS)
            return;

		NGUIDebug.Log ("DebugAllNotif:");
	}

    [DllImport ("__Internal")]  
    private static extern void _SetIconBadgeNumber(int num);  

    private static void SetBadgeNumber(int num)
    {
        if (!isIOS)
            return;
        // The __Internal import binds to code linked into the iOS player, so it is called only
        // there.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            _SetIconBadgeNumber(num);
        }
	}
	
	/// <summary>
	/// Returns false, so every method guarded by it returns before doing any work.
	/// </summary>
	private static bool isIOS
	{
		get {
			return false;
        }
	}
}
