namespace Velroren.AvocetVM.Client.Shell.ClientCache
{
    /// <summary>
    /// Content types the cache requests use; JSON is the type BootStrap registers the web client's
    /// converters for.
    /// </summary>
    public static class SerializationConstants
    {
        public const string JsonMimeType = "application/json";
    }
}
