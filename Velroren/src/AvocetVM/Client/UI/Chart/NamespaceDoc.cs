namespace Velroren.AvocetVM.Client.UI.Chart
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
        /// Provides client-side support for the usage of WPF Toolkit chart controls (or Xamarin ports)
        /// within the AVOCET VM screen framework. In the vast majority of cases, intances of this type are instantiated
        /// via configuration resources. Unless specifically noted otherwise (and even in that case), programmatic instantiation should not be necessary.
        /// </summary>
        public NamespaceDoc()
        {
        }
    }
}
