// Stand-in for Android.Net (Mono.Android): Uri, and a connectivity manager whose network is always reachable.
using System;

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly string text;

        Uri(string text)
        {
            this.text = text;
        }

        public static Uri Parse(string uriString) => new Uri(uriString ?? throw new ArgumentNullException(nameof(uriString)));

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        public static Uri FromParts(string scheme, string ssp, string fragment) => new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Path => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u.AbsolutePath : text;

        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }

    public class NetworkInfo : Java.Lang.Object
    {
        /// <summary>
        /// Always true in this stub; Android reports the active network's real state.
        /// </summary>
        public bool IsConnected => true;
    }

    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo { get; } = new NetworkInfo();
    }
}

namespace Android.Net.Http
{
    public class SslError : Java.Lang.Object
    {
    }
}
