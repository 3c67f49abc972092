// Stand-in for Android.Graphics (Mono.Android): Color, Bitmap read from the app's images or bytes, Paint text width.
using System;
using System.Globalization;
using System.IO;

namespace Android.Graphics
{
    public struct Color
    {
        int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(int r, int g, int b) : this(255, r, g, b)
        {
        }

        public Color(int a, int r, int g, int b)
        {
            argb = (a & 255) << 24 | (r & 255) << 16 | (g & 255) << 8 | (b & 255);
        }

        public byte A => (byte)(argb >> 24);
        public byte R => (byte)(argb >> 16);
        public byte G => (byte)(argb >> 8);
        public byte B => (byte)argb;

        public static Color Transparent => new Color(0);
        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color ParseColor(string colorString)
        {
            var s = colorString?.Trim() ?? throw new ArgumentNullException(nameof(colorString));
            if (s.StartsWith("#") && (s.Length == 7 || s.Length == 9)
                && uint.TryParse(s.Substring(1), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint v))
            {
                return new Color(unchecked((int)(s.Length == 7 ? v | 0xFF000000 : v)));
            }
            if (!s.StartsWith("#") && Names.TryGetValue(s.ToLowerInvariant(), out int named))
            {
                return new Color(unchecked((int)0xFF000000) | named);
            }
            throw new Java.Lang.IllegalArgumentException("Unknown color");
        }

        static readonly System.Collections.Generic.Dictionary<string, int> Names = new System.Collections.Generic.Dictionary<string, int>
        {
            ["black"] = 0x000000, ["darkgray"] = 0x444444, ["gray"] = 0x888888, ["lightgray"] = 0xCCCCCC, ["white"] = 0xFFFFFF,
            ["red"] = 0xFF0000, ["green"] = 0x00FF00, ["blue"] = 0x0000FF, ["yellow"] = 0xFFFF00, ["cyan"] = 0x00FFFF,
            ["magenta"] = 0xFF00FF, ["aqua"] = 0x00FFFF, ["fuchsia"] = 0xFF00FF, ["darkgrey"] = 0x444444, ["grey"] = 0x888888,
            ["lightgrey"] = 0xCCCCCC, ["lime"] = 0x00FF00, ["maroon"] = 0x800000, ["navy"] = 0x000080, ["olive"] = 0x808000,
            ["purple"] = 0x800080, ["silver"] = 0xC0C0C0, ["teal"] = 0x008080
        };

        public static implicit operator int(Color c) => c.argb;

        public override string ToString() => "#" + ((uint)argb).ToString("X8");
    }

    public class Bitmap : Java.Lang.Object
    {
        /// <summary>
        /// Only PNG headers give a size here. JPEG, GIF, BMP and RIFF bitmaps keep Width and Height
        /// at 0, where Android decodes them.
        /// </summary>
        internal Bitmap(byte[] bytes, string source)
        {
            Bytes = bytes;
            Source = source;
            if (bytes != null && bytes.Length >= 24 && bytes[1] == 'P' && bytes[2] == 'N' && bytes[3] == 'G')
            {
                Width = bytes[16] << 24 | bytes[17] << 16 | bytes[18] << 8 | bytes[19];
                Height = bytes[20] << 24 | bytes[21] << 16 | bytes[22] << 8 | bytes[23];
            }
        }

        internal byte[] Bytes { get; }
        public string Source { get; }
        public int Width { get; }
        public int Height { get; }

        public override string ToString() => "[image " + Source + "]";
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Only the leading magic bytes are checked, so a truncated or corrupt image still gives a
        /// Bitmap, where Android returns null.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            if (data == null || length < 4 || !IsImage(data, offset))
            {
                return null;
            }
            var b = new byte[length];
            Array.Copy(data, offset, b, 0, length);
            return new Bitmap(b, length + " bytes");
        }

        static bool IsImage(byte[] d, int o) => (d[o] == 0x89 && d[o + 1] == 'P' && d[o + 2] == 'N' && d[o + 3] == 'G')
            || (d[o] == 0xFF && d[o + 1] == 0xD8) || (d[o] == 'G' && d[o + 1] == 'I' && d[o + 2] == 'F')
            || (d[o] == 'B' && d[o + 1] == 'M') || (d[o] == 'R' && d[o + 1] == 'I' && d[o + 2] == 'F' && d[o + 3] == 'F');

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var name = Android.StandIn.Device.ResourceName(id);
            var file = Android.StandIn.Device.ResourceFile("drawable", name);
            var bytes = file == null ? null : File.ReadAllBytes(file);
            return bytes == null || bytes.Length < 4 || !IsImage(bytes, 0) ? null : new Bitmap(bytes, name);
        }
    }

    public class Paint : Java.Lang.Object
    {
        public float TextSize { get; set; } = 14f;

        /// <summary>
        /// Width is estimated as half the text size per character (28 for four characters at 14).
        /// Android measures the glyphs of the font.
        /// </summary>
        public float MeasureText(string text) => (text ?? "").Length * TextSize * 0.5f;
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        // Each inflated view gets its own drawable here, so nothing is shared to copy.
        public Drawable Mutate() => this;
    }

    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }

    public class GradientDrawable : Drawable
    {
        public int Color { get; private set; }

        public void SetColor(int argb) => Color = argb;
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
    }
}
