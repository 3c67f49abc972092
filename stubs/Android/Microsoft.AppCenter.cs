// Stand-in for Microsoft.AppCenter (+ .Analytics, .Crashes): start, tracked errors and events go to the phone's log (stderr).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter
{
    public static class AppCenter
    {
        public static bool Configured { get; private set; }

        /// <summary>
        /// appSecret is ignored and nothing is uploaded; the App Center SDK starts its services
        /// against its backend.
        /// </summary>
        public static void Start(string appSecret, params Type[] services)
        {
            Configured = true;
            Console.Error.WriteLine("[AppCenter] started: " + string.Join(", ", services.Select(s => s.Name)));
        }

        internal static string Props(IDictionary<string, string> p) => p == null || p.Count == 0 ? "" : " {" + string.Join(", ", p.Select(kv => kv.Key + "=" + kv.Value)) + "}";
    }
}

namespace Microsoft.AppCenter.Analytics
{
    public static class Analytics
    {
    }
}

namespace Microsoft.AppCenter.Crashes
{
    public static class Crashes
    {
        public static void TrackError(Exception exception, IDictionary<string, string> properties = null, params ErrorAttachmentLog[] attachments)
            => Console.Error.WriteLine("[AppCenter] error " + exception.GetType().Name + ": " + exception.Message + AppCenter.Props(properties));
    }

    public class ErrorAttachmentLog
    {
    }
}
