namespace Velroren.AvocetVM.Config
{
    /// <summary>
    /// <para>enums of the exist xml file for db create and upgrade</para>
    /// </summary>
    public static class ConfigXmlFileName
    {
        /// <summary>Database Information</summary>
        public const string DbInfo = "DbInfo";

        /// <summary>DbCreateConfig</summary>
        public const string DbCreateConfig = "DbCreateConfig";
    }
}
