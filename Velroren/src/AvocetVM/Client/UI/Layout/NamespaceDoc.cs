namespace Velroren.AvocetVM.Client.UI.Layout
{
    /// <summary>
    /// A class whose entire purpose is to provide namespace documentation via the class help page (see inline XML docs)
    /// </summary>
    /// <remarks>
    /// See: http://visualstudiogallery.msdn.microsoft.com/2d50005f-be2a-4a7a-b386-046a9d00ba03 for comment templates
    /// </remarks>
    internal class NamespaceDoc
    {
        /// <summary>
        /// Provides shared types support layout support in AVOCET VM UI configuration.
        /// This includes access to target-view-specific implementations of serializable types required
        /// to represent complex geometries, colors, styles, and brushes.
        /// </summary>
        public NamespaceDoc()
        {
        }
    }
}
