// Stand-in for the device's local notifications: the "Simple Android Notifications" asset
// (Assets.SimpleAndroidNotifications) and the Easy.Dev Android notification plug-in. Nothing reaches a
// notification tray: a scheduled notification is kept in NotificationManager.Scheduled (id, delay,
// message) and printed as a "[notifications stand-in] ..." line; Cancel removes it, CancelAll clears
// the list, and Engine.Reset clears it too (ids start again at 1).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Message
    }

    /// <summary>One scheduled notification.</summary>
    public sealed class ScheduledNotification
    {
        internal ScheduledNotification(int id, TimeSpan delay, string message)
        {
            Id = id;
            Delay = delay;
            Message = message;
        }

        public int Id { get; }
        public TimeSpan Delay { get; }
        public string Message { get; }
    }

    public static class NotificationManager
    {
        static readonly List<ScheduledNotification> scheduled = new List<ScheduledNotification>();
        static int nextId = 1;

        static NotificationManager()
        {
            Engine.Resetting += () => { scheduled.Clear(); nextId = 1; };
        }

        /// <summary>The notifications scheduled and not cancelled, in the order they were sent.</summary>
        public static IReadOnlyList<ScheduledNotification> Scheduled { get { return scheduled.AsReadOnly(); } }

        public static int SendWithAppIcon(TimeSpan delay, string title, string message, Color color, NotificationIcon icon)
        {
            var n = new ScheduledNotification(nextId++, delay, message);
            scheduled.Add(n);
            Debug.Log("[notifications stand-in] #" + n.Id + " scheduled in " + delay + ": " + title + " - " + message);
            return n.Id;
        }

        public static void Cancel(int id)
        {
            int removed = scheduled.RemoveAll(n => n.Id == id);
            Debug.Log("[notifications stand-in] cancel #" + id + (removed > 0 ? "" : " (none scheduled)"));
        }

        public static void CancelAll()
        {
            Debug.Log("[notifications stand-in] cancel all (" + scheduled.Count + " scheduled)");
            scheduled.Clear();
        }
    }
}

namespace Easy.Dev
{
    public static class NotificationAndroid
    {
        // The game schedules nothing through this plug-in, so there is never anything of its own to cancel.
        public static void CancelAll()
        {
            Debug.Log("[notifications stand-in] Easy.Dev cancel all (none scheduled through this plug-in)");
        }
    }
}
