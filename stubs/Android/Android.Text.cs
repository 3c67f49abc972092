// Stand-in for Android.Text, .Style, .Method (Mono.Android): HTML to plain text, spannable strings, input types, text-change args.
using System;
using System.Text.RegularExpressions;

namespace Android.Text
{
    [Flags]
    public enum InputTypes
    {
        Null = 0,
        ClassText = 1,
        TextVariationPassword = 128,
    }

    public enum FromHtmlOptions
    {
        ModeLegacy = 0,
    }

    public enum SpanTypes
    {
    }

    public enum JustificationMode
    {
        None = 0,
        InterWord = 1
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    public class SpannableString : Java.Lang.Object, ISpanned
    {
        readonly string text;

        public SpannableString(string source)
        {
            text = source ?? "";
        }

        public SpannableString(Java.Lang.ICharSequence source) : this(source?.ToString())
        {
        }

        /// <summary>
        /// Only an UnderlineSpan is recorded, and as a flag for the whole string: start, end and
        /// flags are ignored, unlike Android, which keeps each span over its own range.
        /// </summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (what is Style.UnderlineSpan)
            {
                Underlined = true;
            }
        }

        public bool Underlined { get; private set; }
        public int Length() => text.Length;
        public override string ToString() => text;
    }

    public static class Html
    {
        /// <summary>
        /// Markup is reduced to plain text and no style spans are kept, unlike Android, which
        /// returns a Spanned that carries bold, links and other styling.
        /// </summary>
        public static ISpanned FromHtml(string source, FromHtmlOptions flags) => new SpannableString(ToPlain(source));

        public static ISpanned FromHtml(string source) => FromHtml(source, FromHtmlOptions.ModeLegacy);

        internal static string ToPlain(string html)
        {
            if (string.IsNullOrEmpty(html))
            {
                return "";
            }
            var s = Regex.Replace(html, @"\s+", " ");
            s = Regex.Replace(s, @"<(script|style)[^>]*>.*?</\1\s*>", "", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            s = Regex.Replace(s, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"</?(p|div|h[1-6]|li|ul|ol|tr|table)\b[^>]*>", "\n\n", RegexOptions.IgnoreCase);
            s = Regex.Replace(s, @"<[^>]*>", "");
            s = System.Net.WebUtility.HtmlDecode(s).Replace('\u00a0', ' ');
            s = Regex.Replace(s, @" *\n *", "\n");
            s = Regex.Replace(s, @"\n{3,}", "\n\n");
            return s.Trim();
        }
    }

    public static class TextUtils
    {
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        public Java.Lang.ICharSequence Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }
}

namespace Android.Text.Style
{
    public class UnderlineSpan : Java.Lang.Object
    {
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }
}
