// Stand-in for Android.Media (Mono.Android): the default notification sound's Uri.
namespace Android.Media
{
    public enum RingtoneType
    {
        Notification = 2,
        All = 7
    }

    public static class RingtoneManager
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type) => Android.Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant() + "_sound");
    }
}
