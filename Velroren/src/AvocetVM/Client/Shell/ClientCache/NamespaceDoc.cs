namespace Velroren.AvocetVM.Client.Shell.ClientCache {
    /// <summary>
    /// This infrastructure provides a caching framework for Shell applications
    /// </summary>
    class NamespaceDoc
    {
    }
}
