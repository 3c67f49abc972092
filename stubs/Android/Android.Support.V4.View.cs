// Stand-in for Android.Support.V4.View (support library): GravityCompat.
namespace Android.Support.V4.View
{
    public static class GravityCompat
    {
        public const int Start = 8388611;
        public const int End = 8388613;
    }
}
