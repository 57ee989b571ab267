using System;

namespace Velroren.AvocetVM.Portable.Media
{
    /// <summary>
    /// The weight of a font; the portable counterpart of the desktop FontWeight. Weights compare
    /// by their OpenType value (400 normal, 700 bold).
    /// </summary>
    public struct FontWeight : IEquatable<FontWeight>
    {
        private readonly int _weight;

        internal FontWeight(int weight)
        {
            _weight = weight;
        }

        public bool Equals(FontWeight other)
        {
            return _weight == other._weight;
        }

        public override bool Equals(object obj)
        {
            return obj is FontWeight && Equals((FontWeight)obj);
        }

        public override int GetHashCode()
        {
            return _weight;
        }

        public static bool operator ==(FontWeight left, FontWeight right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(FontWeight left, FontWeight right)
        {
            return !left.Equals(right);
        }
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight(400); } }

        public static FontWeight Bold { get { return new FontWeight(700); } }
    }
}
