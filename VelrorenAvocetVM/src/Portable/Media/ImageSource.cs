namespace Velroren.AvocetVM.Portable.Media
{
    /// <summary>
    /// This class is a placeholder.
    /// </summary>
    public class ImageSource
    {
        /// <summary>
        /// Create a new instance of this class
        /// </summary>
        public ImageSource()
        { }
    }
}
