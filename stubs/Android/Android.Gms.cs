// Stand-in for Android.Gms.Common (+ .Apis) (Google Play services): Play services are available.
namespace Android.Gms.Common
{
    public static class ConnectionResult
    {
        public const int Success = 0;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        public static GoogleApiAvailability Instance { get; } = new GoogleApiAvailability();

        /// <summary>
        /// Always Success here; the library checks the installed Play services.
        /// </summary>
        public virtual int IsGooglePlayServicesAvailable(Android.Content.Context context) => ConnectionResult.Success;

        public bool IsUserResolvableError(int errorCode) => errorCode >= 1 && errorCode <= 3;
    }
}

namespace Android.Gms.Common.Apis
{
    public class ApiException : Java.Lang.Exception
    {
    }
}
