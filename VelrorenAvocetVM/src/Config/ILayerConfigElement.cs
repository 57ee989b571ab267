namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// Implemented by config elements that carry a layer tag; the tag is read-only through this
    /// interface.
    /// </summary>
    public interface ILayerConfigElement
    {
        /// <summary>
        /// The tag for this layer settings
        /// </summary>
        string LayerTag
        {
            get;
        }
    }
}
