using System;

namespace Velroren.AvocetVM.Portable.Media
{
    /// <summary>
    /// An ARGB colour, one byte per channel; the portable counterpart of the desktop Color that
    /// Colors, NamedColors, Brushes and ColorTranslator build on. Two colours are equal when all
    /// four bytes are equal.
    /// </summary>
    public struct Color : IEquatable<Color>
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }

        public static Color FromArgb(byte a, byte r, byte g, byte b)
        {
            return new Color { A = a, R = r, G = g, B = b };
        }

        /// <summary>
        /// Reads a value laid out as 0xAARRGGBB.
        /// </summary>
        public static Color FromUInt32(uint argb)
        {
            return FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);
        }

        public bool Equals(Color other)
        {
            return A == other.A && R == other.R && G == other.G && B == other.B;
        }

        public override bool Equals(object obj)
        {
            return obj is Color && Equals((Color)obj);
        }

        public override int GetHashCode()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        /// <summary>
        /// "#AARRGGBB", the form ColorTranslator.ToColor reads back.
        /// </summary>
        public override string ToString()
        {
            return string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", A, R, G, B);
        }
    }
}
