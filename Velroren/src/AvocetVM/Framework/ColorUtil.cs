using System;
using Velroren.AvocetVM.Portable.Media;

namespace Velroren.AvocetVM.Framework
{
    /// <summary>
    /// Colour helpers for charts.
    /// </summary>
    public static class ColorUtil
    {
        /// <summary>
        /// Returns an opaque colour drawn from a generator seeded with the given value, so the same
        /// seed always gives the same colour.
        /// </summary>
        public static Color GetRandomColor(int seed)
        {
            var random = new Random(seed);
            return Color.FromArgb(255, (byte)random.Next(256), (byte)random.Next(256), (byte)random.Next(256));
        }
    }
}
