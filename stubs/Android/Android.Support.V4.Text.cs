// Stand-in for Android.Support.V4.Text (support library): HtmlCompat.
namespace Android.Support.V4.Text
{
    public static class HtmlCompat
    {
        public const int FromHtmlModeLegacy = 0;

        public static Android.Text.ISpanned FromHtml(string source, int flags) => Android.Text.Html.FromHtml(source, (Android.Text.FromHtmlOptions)flags);
    }
}
