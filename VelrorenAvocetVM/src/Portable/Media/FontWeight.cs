namespace Velroren.AvocetVM.Portable.Media
{
    /// <summary>
    /// The weight of a font; the portable counterpart of the desktop FontWeight, held as its
    /// OpenType value (400 normal, 700 bold).
    /// </summary>
    public struct FontWeight
    {
        private readonly int _weight;

        internal FontWeight(int weight)
        {
            _weight = weight;
        }
    }

    public static class FontWeights
    {
        public static FontWeight Normal { get { return new FontWeight(400); } }

        public static FontWeight Bold { get { return new FontWeight(700); } }
    }
}
