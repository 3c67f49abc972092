// Stand-in for Android.App notifications (Mono.Android): channels, notifications listed by the phone, PendingIntent sent when one is tapped.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.StandIn;

namespace Android.App
{
    public enum NotificationImportance
    {
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    [Flags]
    public enum NotificationDefaults
    {
        Sound = 1,
        All = -1
    }

    public enum NotificationPriority
    {
        Min = -2,
        Low = -1,
        Default = 0,
        High = 1,
        Max = 2
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 1073741824,
        NoCreate = 536870912,
        CancelCurrent = 268435456,
        UpdateCurrent = 134217728,
    }

    public class Notification : Java.Lang.Object
    {
        public string ChannelId { get; internal set; }
        public string Title { get; internal set; }
        public string Text { get; internal set; }
        public PendingIntent ContentIntent { get; set; }
        public bool AutoCancel { get; internal set; }
        public long When { get; internal set; }
        public int Icon { get; internal set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public string Description { get; set; }
        public bool ShouldVibrate { get; private set; }
        public bool CanShowBadge { get; private set; }

        public void EnableVibration(bool vibration) => ShouldVibrate = vibration;
        public void SetShowBadge(bool showBadge) => CanShowBadge = showBadge;
    }

    public class NotificationManager : Java.Lang.Object
    {
        internal static readonly Dictionary<string, NotificationChannel> Channels = new Dictionary<string, NotificationChannel>();
        public static bool Enabled = true;

        internal NotificationManager()
        {
        }

        public static NotificationManager FromContext(Context context) => new NotificationManager();

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (Channels)
            {
                // A repeat call with a known id leaves the first channel object untouched here,
                // whereas Android updates the registered channel's name and description.
                if (!Channels.ContainsKey(channel.Id))
                {
                    Channels[channel.Id] = channel;
                }
            }
        }

        public void Notify(int id, Notification notification) => Notify(null, id, notification);

        /// <summary>
        /// The tag is ignored in this stub: notifications match on id alone, so the same id under
        /// another tag replaces the earlier one, while Android keys a posted notification by tag
        /// and id together.
        /// </summary>
        public void Notify(string tag, int id, Notification notification)
        {
            bool channel;
            lock (Channels)
            {
                channel = notification.ChannelId != null && Channels.ContainsKey(notification.ChannelId);
            }
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O && !channel)
            {
                Console.Error.WriteLine("NotificationService: No Channel found for channelId " + notification.ChannelId + ", notification not posted");
                return;
            }
            if (!Enabled)
            {
                return;
            }
            var posted = new PostedNotification { Id = id, Title = notification.Title, Text = notification.Text };
            posted.Tap = () =>
            {
                if (notification.AutoCancel)
                {
                    Cancel(id);
                }
                try
                {
                    notification.ContentIntent?.Send();
                }
                catch (PendingIntent.CanceledException)
                {
                    Console.Error.WriteLine("NotificationService: the notification's PendingIntent was canceled");
                }
            };
            lock (Phone.Notifications)
            {
                int i = Phone.Notifications.FindIndex(p => p.Id == id);
                if (i >= 0)
                {
                    Phone.Notifications[i] = posted;
                }
                else
                {
                    Phone.Notifications.Add(posted);
                }
            }
        }

        public void Cancel(int id)
        {
            lock (Phone.Notifications)
            {
                Phone.Notifications.RemoveAll(p => p.Id == id);
            }
        }

        public void CancelAll()
        {
            lock (Phone.Notifications)
            {
                Phone.Notifications.Clear();
            }
        }
    }

    public class PendingIntent : Java.Lang.Object
    {
        static readonly List<PendingIntent> active = new List<PendingIntent>();
        readonly Context context;
        readonly int requestCode;
        readonly PendingIntentFlags flags;
        Intent intent;
        bool canceled;

        PendingIntent(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            this.context = context;
            this.requestCode = requestCode;
            this.intent = intent;
            this.flags = flags;
        }

        /// <summary>
        /// Categories are not compared here, unlike Android's Intent.filterEquals, which counts
        /// them toward a match.
        /// </summary>
        bool Matches(int code, Intent i) => code == requestCode && i.ComponentType == intent.ComponentType && i.Action == intent.Action && i.DataString == intent.DataString && i.Type == intent.Type;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            lock (active)
            {
                var existing = active.FirstOrDefault(p => p.Matches(requestCode, intent));
                if (existing != null && (flags & PendingIntentFlags.CancelCurrent) != 0)
                {
                    existing.Cancel();
                    existing = null;
                }
                if (existing != null)
                {
                    if ((flags & PendingIntentFlags.UpdateCurrent) != 0)
                    {
                        // The stored Intent is swapped for a copy of the whole new one, where
                        // Android keeps it and replaces only its extras.
                        existing.intent = new Intent(intent);
                    }
                    return existing;
                }
                if ((flags & PendingIntentFlags.NoCreate) != 0)
                {
                    return null;
                }
                // The context argument is dropped and Application.Context is used instead, while
                // Android takes the creating package from the given context.
                var p = new PendingIntent(Application.Context, requestCode, new Intent(intent), flags);
                active.Add(p);
                return p;
            }
        }

        public void Cancel()
        {
            lock (active)
            {
                canceled = true;
                active.Remove(this);
            }
        }

        public void Send()
        {
            if (canceled)
            {
                throw new CanceledException();
            }
            if ((flags & PendingIntentFlags.OneShot) != 0)
            {
                Cancel();
            }
            var i = new Intent(intent);
            i.AddFlags(ActivityFlags.NewTask);
            context.StartActivity(i);
        }

        public class CanceledException : Android.Util.AndroidException
        {
        }
    }
}
