namespace Velroren.AvocetVM.Data
{
    /// <summary>
    /// Describes how the class is serialized. The default is Compressed.
    /// </summary>
    public enum SerializationTypeEnum
    {
        /// <summary>
        /// De-serializes the object from compressed byte form.
        /// Used by objects marked as CompressedSerializationType
        /// </summary>
        Compressed,
        /// <summary>
        /// De-serialization object as regular XML
        /// </summary>
        Regular,
        /// <summary>
        /// De-Serialization the object as Json
        /// </summary>
        Json
    }
}
