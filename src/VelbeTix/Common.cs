/*
 * Answers whether an active network is connected, which screens check before starting a server
 * request; having no active network counts as unreachable.
 */
using Android.App;
using Android.Content;
using Android.Net;

namespace VelbeTix
{
    public static class Common
    {
        public static bool isReachable()
        {
            ConnectivityManager connectivityManager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            NetworkInfo networkInfo = connectivityManager.ActiveNetworkInfo;
            return networkInfo != null && networkInfo.IsConnected;
        }
    }
}
