// Stand-in for the UTNotifications local notification plug-in: keeps one scheduled notification per id
// (scheduling an id again replaces it) and prints each one.
using System.Collections.Generic;
using UnityEngine;

namespace UTNotifications
{
    public class ScheduledNotification
    {
        public int id;
        public int triggerInSeconds;
        public string title;
        public string text;
    }

    public class Manager
    {
        public static Manager Instance { get; } = new Manager();

        private readonly Dictionary<int, ScheduledNotification> scheduled = new Dictionary<int, ScheduledNotification>();

        public IReadOnlyDictionary<int, ScheduledNotification> Scheduled => scheduled;

        public bool Initialize(bool willHandleReceivedNotifications, int startId, bool incrementalId)
        {
            return true;
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
        {
            scheduled[id] = new ScheduledNotification { id = id, triggerInSeconds = triggerInSeconds, title = title, text = text };
            Debug.Log("Notification " + id + " scheduled in " + triggerInSeconds + " s: " + title + " - " + text);
        }
    }
}
