// Stand-in for Firebase and Firebase.Messaging (Xamarin.Firebase): FirebaseApp, the messaging service base and the messages the phone pushes.
using System.Collections.Generic;

namespace Firebase
{
    public class FirebaseApp : Java.Lang.Object
    {
        static FirebaseApp instance;

        /// <summary>
        /// Creates the app on first read, whereas Firebase throws IllegalStateException when the
        /// default app has not been initialized.
        /// </summary>
        public static FirebaseApp Instance => instance ?? (instance = new FirebaseApp());
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        readonly Notification notification;

        internal RemoteMessage(IDictionary<string, string> data, Notification notification)
        {
            Data = data;
            this.notification = notification;
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}
