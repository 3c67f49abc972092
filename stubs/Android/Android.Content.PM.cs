// Stand-in for Android.Content.PM (Mono.Android): manifest enums, permission results, the package manager's app label.
using System;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenSize = 1024,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1,
        Sensor = 4
    }

    public enum LaunchMode
    {
        SingleTop = 1,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    [Flags]
    public enum PackageInfoFlags
    {
        MetaData = 128
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; } = Android.StandIn.Phone.PackageName;
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Any package name gives an ApplicationInfo in this stub and the flags are ignored;
        /// Android throws NameNotFoundException for a package that is not installed.
        /// </summary>
        public ApplicationInfo GetApplicationInfo(string packageName, PackageInfoFlags flags) => new ApplicationInfo { PackageName = packageName };

        public string GetApplicationLabel(ApplicationInfo info)
        {
            int id = Android.StandIn.Res.Find("String", "AppName");
            return id != 0 ? Android.StandIn.Res.GetString(id) : Android.StandIn.Res.App?.GetName().Name;
        }
    }
}
