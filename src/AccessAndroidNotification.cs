/*
 * Schedules and cancels the game's local Android reminder notifications through one shared
 * instance. Set stores the on/off preference in GameSetting and then calls UpdateTasks, which only
 * reschedules while that preference is on. UpdateInviteTask cancels the previously stored reminder
 * ids and schedules up to four new reminders timed from the next 20:00. The new ids are kept in
 * PlayerPrefs so the next reschedule can cancel them. Reminder texts and day offsets come from
 * GameConfig.Notifications, which must hold at least four entries.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class AccessAndroidNotification
{
	/// <summary>
	/// Used as the title of every notification this class sends.
	/// </summary>
	private const string AppName = "WordCross";
	
    /// <summary>
    /// Private, so Instance below is the only object of this class.
    /// </summary>
    private AccessAndroidNotification()
    {
    }

    public static readonly AccessAndroidNotification Instance = new AccessAndroidNotification();
	
	public void Set(bool on)
	{
	  // Turning off clears pending reminders before the flag is stored; turning on relies on
	  // UpdateTasks to schedule new ones.
	  if (!on)
	  {
	    Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
	  }
	  SingleInstance<GameSetting>.Instance.NotificaitonOn = on;
      UpdateTasks();
	}

    public void CancelNotification()
    {
      Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
      // Cancels through both notification libraries, while Set clears only the
      // SimpleAndroidNotifications queue.
      Easy.Dev.NotificationAndroid.CancelAll();
    }

	public void UpdateTasks()
	{
	  if (SingleInstance<GameSetting>.Instance.NotificaitonOn)
	  {
        UpdateInviteTask();
	  }
	}

    /// <summary>
    /// PlayerPrefs keys holding the ids of scheduled reminders; -1 is stored for a reminder that
    /// was not sent.
    /// </summary>
    static string key_invite_notification_id = "key_invite_notification_id";
    static string key_invite_notification_id2 = "key_invite_notification_id2";
    static string key_invite_notification_id3 = "key_invite_notification_id3";
    static string key_invite_notification_id4 = "key_invite_notification_id4";
    static string key_invite_notification_id5 = "key_invite_notification_id5";

    public void UpdateInviteTask()
    {
        int oldId = PlayerPrefs.GetInt(key_invite_notification_id,-1);
        int oldId2 = PlayerPrefs.GetInt(key_invite_notification_id2,-1);
        int oldId3 = PlayerPrefs.GetInt(key_invite_notification_id3,-1);
        int oldId5 = PlayerPrefs.GetInt(key_invite_notification_id5,-1);
        // The stored reminders are cancelled only when the first stored id is positive; otherwise
        // none of them are.
        if (oldId > 0)
        {
            Assets.SimpleAndroidNotifications.NotificationManager.Cancel(oldId);
            Assets.SimpleAndroidNotifications.NotificationManager.Cancel(oldId2);
            Assets.SimpleAndroidNotifications.NotificationManager.Cancel(oldId3);
            Assets.SimpleAndroidNotifications.NotificationManager.Cancel(oldId5);
        }
        // schedule time: 20:00
        DateTime now = DateTime.Now;
        DateTime scheduledTime = new DateTime(now.Year, now.Month, now.Day, 20, 0, 0);
        // From 20:00 onward today's slot has passed, so the next day's 20:00 is used; at 21:30,
        // for example, duration becomes 22h30m.
        if (now.Hour >= 20)
        {
            scheduledTime = scheduledTime + new TimeSpan(24, 0, 0);
        }
        TimeSpan duration = scheduledTime - now;

        // AfterDay counts the first slot as day one: AfterDay 1 fires at the next 20:00, and
        // AfterDay 3 fires two days after that.
        int resendId1 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(duration + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[0].AfterDay - 1,0,0,0), AppName,
            SingleInstance<GameConfig>.Instance.Notifications[0].Content, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
        List<string> levelWordList = GameData.stringToList(SingleInstance<GameData>.Instance.UnMatchLevelWordString);
        int resendId2 = -1;
        int resendId3 = -1;
        // The word-based reminders need at least one unmatched word, otherwise their ids stay -1;
        // the integer Random.Range excludes its upper bound, so index stays within the list.
        if(levelWordList.Count > 0)
        {
            int index = UnityEngine.Random.Range(0, levelWordList.Count);
            resendId2 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(duration + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[1].AfterDay - 1, 0, 0, 0), AppName,
                string.Format(SingleInstance<GameConfig>.Instance.Notifications[1].Content, levelWordList[index]),
                new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
            index = UnityEngine.Random.Range(0, levelWordList.Count);
            resendId3 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(duration + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[2].AfterDay - 1, 0, 0, 0), AppName,
                string.Format(SingleInstance<GameConfig>.Instance.Notifications[2].Content, levelWordList[index]),
                new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
        }
        
        int resendId5 = Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(duration + new TimeSpan(SingleInstance<GameConfig>.Instance.Notifications[3].AfterDay - 1, 0,0,0), AppName,
            SingleInstance<GameConfig>.Instance.Notifications[3].Content, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);

        // Stored so the next call can cancel these exact notifications.
        PlayerPrefs.SetInt(key_invite_notification_id, resendId1);
        PlayerPrefs.SetInt(key_invite_notification_id2, resendId2);
        PlayerPrefs.SetInt(key_invite_notification_id3, resendId3);
        PlayerPrefs.SetInt(key_invite_notification_id5, resendId5);
    }

    private string RandomMessageWithFallback(string[] msgs, string[] fallback)
    {
        int index = UnityEngine.Random.Range(0, msgs.Length);
        return fallback[index];
    }

    private string RandomMessage(string[] msgs)
    {
        return msgs[UnityEngine.Random.Range(0, msgs.Length)];
    }

    /// <summary>
    /// ticks is a TimeSpan tick count in 100 ns units and gives the delay before the message shows.
    /// </summary>
    public void FakeFeatureMessage(string message, long ticks)
    {
      TimeSpan duration = new TimeSpan(ticks);
      Assets.SimpleAndroidNotifications.NotificationManager.SendWithAppIcon(duration, AppName,
        message, new Color(0, 0.6f, 1), Assets.SimpleAndroidNotifications.NotificationIcon.Message);
    }
}
