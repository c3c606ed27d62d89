// Stand-in for VoxelBusters Native Plugins: local notifications (a schedule is recorded; nothing is shown).
using System;
using System.Collections.Generic;

namespace VoxelBusters.NativePlugins
{
    public enum eNotificationRepeatInterval
    {
        NONE
    }

    public class CrossPlatformNotification
    {
        public DateTime FireDate { get; set; }
        public eNotificationRepeatInterval RepeatInterval { get; set; }
        public string AlertBody { get; set; }
        public AndroidSpecificProperties AndroidProperties { get; set; }

        public class AndroidSpecificProperties
        {
            public string ContentTitle { get; set; }
            public string LargeIcon { get; set; }
        }
    }

    public class NotificationService
    {
        /// <summary>Every notification scheduled, in order.</summary>
        public readonly List<CrossPlatformNotification> Scheduled = new List<CrossPlatformNotification>();

        /// <summary>Records the notification and returns its id ("1", "2", ...).</summary>
        public string ScheduleLocalNotification(CrossPlatformNotification notification)
        {
            Scheduled.Add(notification);
            return Scheduled.Count.ToString();
        }
    }
}
