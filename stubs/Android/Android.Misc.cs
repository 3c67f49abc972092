// Stand-in for namespaces the app imports without using their types (Mono.Android): one type each so the using directives resolve.
namespace Android.Locations
{
    public class LocationManager : Java.Lang.Object
    {
    }
}

namespace Android.InputMethodServices
{
    public class KeyboardView : Java.Lang.Object
    {
    }
}

namespace Android.Hardware.Camera2
{
    public class CameraManager : Java.Lang.Object
    {
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
    }
}

namespace Android.Support.V7.Widget.Helper
{
    public class ItemTouchHelper : Java.Lang.Object
    {
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
    }
}
