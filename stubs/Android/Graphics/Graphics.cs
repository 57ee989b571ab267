// Plain stand-in for the Android platform API (Android.Graphics, Android.Graphics.Drawables),
// written from the app's calls; it renders nothing. Colours are real ARGB values; drawables and
// bitmaps only remember which resource they stand for.
using System;
using System.Globalization;
using Android.Content.Res;
using AndroidStandIn;

namespace Android.Graphics
{
    public struct Color
    {
        readonly uint _argb;

        public Color(int r, int g, int b, int a)
        {
            _argb = ((uint)(a & 0xff) << 24) | ((uint)(r & 0xff) << 16) | ((uint)(g & 0xff) << 8) | (uint)(b & 0xff);
        }

        internal byte A => (byte)(_argb >> 24);
        internal byte R => (byte)(_argb >> 16);
        internal byte G => (byte)(_argb >> 8);
        internal byte B => (byte)_argb;

        public static Color Rgb(int red, int green, int blue) => new Color(red, green, blue, 255);

        public static implicit operator int(Color c) => unchecked((int)c._argb);

        public static Color Transparent => new Color(0, 0, 0, 0);
        public static Color Black => Rgb(0, 0, 0);
        public static Color White => Rgb(255, 255, 255);
        public static Color Red => Rgb(255, 0, 0);
        public static Color Gray => Rgb(128, 128, 128);
        public static Color DarkGray => Rgb(169, 169, 169);
        public static Color LightGray => Rgb(211, 211, 211);
        public static Color LightSlateGray => Rgb(119, 136, 153);
        public static Color Orange => Rgb(255, 165, 0);

        public override string ToString() => "#" + _argb.ToString("X8", CultureInfo.InvariantCulture);
    }

    public class Point : Java.Lang.Object
    {
        public Point(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; set; }

        public int Y { get; set; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        PorterDuff() { }

        public enum Mode
        {
            SrcIn = 5,
            Add = 16,
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal readonly int ResourceId;
        internal readonly int Width;
        internal readonly int Height;

        internal Bitmap(int resourceId, int width, int height)
        {
            ResourceId = resourceId;
            Width = width;
            Height = height;
        }

        /// <summary>
        /// The filter flag is ignored and no pixels are copied: the result keeps the source's
        /// resource id with the new size, whereas Android scales the pixels, bilinearly when filter
        /// is true.
        /// </summary>
        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
            => new Bitmap(src.ResourceId, dstWidth, dstHeight);
    }

    public class BitmapFactory : Java.Lang.Object
    {
        BitmapFactory() { }

        // The art is a blank placeholder: a bitmap of a nominal 64x64 pixels.
        public static Bitmap DecodeResource(Resources res, int id)
            => ResourceTable.GetName(id).Name == null ? null : new Bitmap(id, 64, 64);
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        internal Color? ColorFilter;
        internal int? Tint;

        internal Drawable() { }

        /// <summary>
        /// The mode is ignored and only the colour is kept; Android blends with the given
        /// PorterDuff mode.
        /// </summary>
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = color;

        public int Alpha { get; set; } = 255;
    }
}

namespace AndroidStandIn
{
    using Android.Graphics.Drawables;

    /// <summary>A drawable that stands for a drawable resource (0: one made in code).</summary>
    internal sealed class ResourceDrawable : Drawable
    {
        internal readonly int ResourceId;

        internal ResourceDrawable(int resourceId) { ResourceId = resourceId; }

        internal static ResourceDrawable Get(int id)
        {
            if (id != 0 && ResourceTable.GetName(id).Name == null)
                throw new InvalidOperationException("Resource ID #0x" + id.ToString("x") + " not found");
            return new ResourceDrawable(id);
        }
    }
}
