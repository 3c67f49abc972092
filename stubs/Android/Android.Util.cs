// Stand-in for Android.Util (Mono.Android): screen metrics and the layout attribute set handed to view constructors.
namespace Android.Util
{
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
        public float Density { get; set; } = 2.625f;
    }

    public interface IAttributeSet
    {
    }

    public class AndroidException : Java.Lang.Exception
    {
        public AndroidException()
        {
        }

        public AndroidException(string message) : base(message)
        {
        }
    }
}
