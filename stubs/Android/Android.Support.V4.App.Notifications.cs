// Stand-in for Android.Support.V4.App notifications (Xamarin.Android.Support.Compat): NotificationCompat.Builder, NotificationManagerCompat.
using Android.App;
using Android.Content;

namespace Android.Support.V4.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            readonly Notification n = new Notification();

            public Builder(Context context, string channelId)
            {
                n.ChannelId = channelId;
                n.When = Java.Lang.JavaSystem.CurrentTimeMillis();
            }

            Builder Set(System.Action a)
            {
                a();
                return this;
            }

            public Builder SetSmallIcon(int icon) => Set(() => n.Icon = icon);
            /// <summary>
            /// SetColor and the other setters here that just return this (show-when, defaults,
            /// sound, priority, visibility, vibrate) drop their values, while the real builder puts
            /// them on the notification.
            /// </summary>
            public Builder SetColor(int argb) => this;
            public Builder SetContentTitle(string title) => Set(() => n.Title = title);
            public Builder SetContentText(string text) => Set(() => n.Text = text);
            public Builder SetAutoCancel(bool autoCancel) => Set(() => n.AutoCancel = autoCancel);
            public Builder SetShowWhen(bool show) => this;
            public Builder SetWhen(long when) => Set(() => n.When = when);
            public Builder SetDefaults(int defaults) => this;
            public Builder SetContentIntent(PendingIntent intent) => Set(() => n.ContentIntent = intent);
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetPriority(int priority) => this;
            public Builder SetVisibility(int visibility) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Notification Build() => n;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        NotificationManagerCompat()
        {
        }

        /// <summary>
        /// The context is ignored here.
        /// </summary>
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => NotificationManager.Enabled;
        public void Notify(int id, Notification notification) => NotificationManager.FromContext(null).Notify(id, notification);
        public void Cancel(int id) => NotificationManager.FromContext(null).Cancel(id);
        public void CancelAll() => NotificationManager.FromContext(null).CancelAll();
    }
}
