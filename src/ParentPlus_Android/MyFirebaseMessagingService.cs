/*
 * Receives Firebase Cloud Messaging events for the app: it saves each new device token to shared
 * preferences and turns incoming push messages into local notifications that open MainActivity.
 * OnMessageReceived picks the path. A message with a notification payload shows only its body. A
 * data-only message has its fields packed as JSON into the tap intent. Both message paths catch
 * exceptions and pass them to reusables.generalInsight with the class and method name instead of
 * letting them leave the service.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Media;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Firebase.Messaging;
using Java.Lang;
using Newtonsoft.Json;
using ParentPlus_Android.Activities;

namespace ParentPlus_Android
{
    /// <summary>
    /// The MESSAGING_EVENT intent filter is how Android routes Firebase token and message callbacks
    /// to this service.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            // The token is kept under "PushDeviceToken" in the private "SharedPreferencesData"
            // file, replacing any earlier value.
            ISharedPreferencesEditor editor = Application.Context.GetSharedPreferences("SharedPreferencesData", FileCreationMode.Private).Edit();
            editor.PutString("PushDeviceToken", token);
            // Commit writes synchronously before the callback returns.
            editor.Commit();
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            try
            {
                // In this branch only the notification body is displayed; its title and any data
                // fields are not used.
                if (message.GetNotification() != null)
                {
                    SendNotification(message.GetNotification().Body);
                }
                else
                {
                    CustomPayloadSendNotification(message);
                }
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void SendNotification(string messageBody)
        {
            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.AddFlags(ActivityFlags.ClearTop);
                // The request code comes from the current time in milliseconds, truncated to int,
                // so each notification usually gets its own pending intent. OneShot lets it fire
                // only once.
                var pendingIntent = PendingIntent.GetActivity(this, (int)JavaSystem.CurrentTimeMillis(), intent, PendingIntentFlags.OneShot);

                var notificationBuilder = new NotificationCompat.Builder(this, reusables.ChannelId)
                    .SetSmallIcon(Resource.Mipmap.icon)
                    .SetColor(ContextCompat.GetColor(this, Resource.Color.colorPrimaryDark))
                    .SetContentText(messageBody)
                    .SetAutoCancel(true)
                    .SetShowWhen(false)
                    .SetDefaults((int)NotificationDefaults.All)
                    .SetContentIntent(pendingIntent)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetPriority((int)NotificationPriority.Max)
                    .SetVisibility((int)NotificationVisibility.Public)
                    .SetVibrate(new long[0]);

                var notificationManager = NotificationManager.FromContext(this);
                // A time-based id lets each notification stack instead of replacing the last one.
                // Two posted in the same millisecond share an id, and the later one replaces the
                // earlier.
                notificationManager.Notify((int)JavaSystem.CurrentTimeMillis(), notificationBuilder.Build());
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

        private void CustomPayloadSendNotification(RemoteMessage messageBody)
        {

            try
            {
                var intent = new Intent(this, typeof(MainActivity));
                intent.PutExtra("fromPage", "fromNotification");

                var dictionary = new Dictionary<string, string>();
                // These five data fields are what the tapped notification hands to MainActivity.
                // The title and message fields are used only for display below.
                dictionary.Add("pushId", messageBody.Data["pushId"]);
                dictionary.Add("userName", messageBody.Data["userName"]);
                dictionary.Add("schoolCode", messageBody.Data["schoolCode"]);
                dictionary.Add("catType", messageBody.Data["catType"]);
                dictionary.Add("badge", messageBody.Data["badge"]);

                // The fields travel as one JSON string extra, with "fromPage" marking that the
                // launch came from a notification.
                intent.PutExtra("pushData", JsonConvert.SerializeObject(dictionary));
                intent.AddFlags(ActivityFlags.ClearTop);
                // Intent equality ignores extras. With request code 0 and UpdateCurrent, two
                // notifications would share one pending intent, and the later pushData would
                // overwrite the earlier. The time-based data URI makes each intent distinct.
                intent.SetData(Android.Net.Uri.Parse("custom://" + JavaSystem.CurrentTimeMillis()));
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, PendingIntentFlags.UpdateCurrent);

                // notification is manually created from intent to contain extra data.
                var notificationBuilder = new NotificationCompat.Builder(this, reusables.ChannelId)
                    .SetSmallIcon(Resource.Mipmap.icon)
                    .SetColor(ContextCompat.GetColor(this, Resource.Color.colorPrimaryDark))
                    .SetContentTitle(messageBody.Data["title"])
                    .SetContentText(messageBody.Data["message"])
                    .SetContentIntent(pendingIntent)
                    .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                    .SetVisibility((int)NotificationVisibility.Public)
                    .SetWhen(JavaSystem.CurrentTimeMillis())
                    .SetVibrate(new long[0])
                    .SetAutoCancel(true)
                    .SetDefaults((int)NotificationDefaults.All)
                    .SetPriority((int)NotificationPriority.Max);

                var notificationManager = NotificationManager.FromContext(this);
                // The id is time-based for the same reason as in SendNotification.
                notificationManager.Notify((int)JavaSystem.CurrentTimeMillis(), notificationBuilder.Build());
            }
            catch (System.Exception ex)
            {
                reusables.generalInsight(ex, this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }

    }
}
