// Stand-in device services (no Android counterpart): resource files of the app, notifications, fingerprint sensor, push.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;

namespace Android.StandIn
{
    public static class Device
    {
        public static bool FingerprintHardware = true;
        public static bool FingerprintsEnrolled = true;

        internal static string ResourceName(int id) => Res.NameOf(id);

        internal static string ResourceFile(string kind, string name)
        {
            var dir = Path.Combine(Res.Dir, "Resources");
            return name == null || !Directory.Exists(dir) ? null : Directory.GetDirectories(dir, kind + "*")
                .SelectMany(d => Directory.GetFiles(d, name + ".*")).FirstOrDefault();
        }

        internal static void Post(Action action) => UiLoop.Main.Enqueue(action, 0);

        internal static Java.Lang.Object Service(Context context, string name)
        {
            // Only these three names give a service in this stub; any other name gives null,
            // including names for which Android provides a service.
            switch (name)
            {
                case Context.NotificationService:
                    return NotificationManager.FromContext(context);
                case Context.ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                case Context.FingerprintService:
                    return new Android.Hardware.Fingerprints.FingerprintManager();
                default:
                    return null;
            }
        }

        internal static void ListenFinger(Action<bool> listener) => Phone.FingerHandler = listener;

        internal static bool StopFinger(Action<bool> listener)
        {
            if (Phone.FingerHandler != listener)
            {
                return false;
            }
            Phone.FingerHandler = null;
            return true;
        }

        static Firebase.Messaging.FirebaseMessagingService Messaging()
        {
            var type = Res.App?.GetTypes().FirstOrDefault(t => !t.IsAbstract && typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t));
            if (type == null)
            {
                return null;
            }
            var s = (Firebase.Messaging.FirebaseMessagingService)Activator.CreateInstance(type);
            s.OnCreate();
            return s;
        }

        internal static void AppStarted()
        {
            var file = Path.Combine(Storage.Folder("firebase"), "token");
            if (File.Exists(file))
            {
                return;
            }
            var rnd = new Random();
            const string abc = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789-_";
            string Part(int n) => new string(Enumerable.Range(0, n).Select(_ => abc[rnd.Next(abc.Length)]).ToArray());
            var token = Part(22) + ":APA91b" + Part(134);
            File.WriteAllText(file, token);
            Post(() => Messaging()?.OnNewToken(token));
        }

        internal static void Push(IDictionary<string, string> data)
        {
            // Every push reaches OnMessageReceived here, whether or not it carries a notification;
            // Firebase delivers notification messages there only while the app is in the
            // foreground.
            var service = Messaging() ?? throw new PhoneException("the app has no FirebaseMessagingService");
            var payload = data.Where(kv => !kv.Key.StartsWith("notification.")).ToDictionary(kv => kv.Key, kv => kv.Value);
            data.TryGetValue("notification.title", out var title);
            data.TryGetValue("notification.body", out var body);
            var notification = title != null || body != null ? new Firebase.Messaging.RemoteMessage.Notification(title, body) : null;
            service.OnMessageReceived(new Firebase.Messaging.RemoteMessage(payload, notification));
        }
    }
}
