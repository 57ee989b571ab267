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
        Json,
        /// <summary>
        /// The serializer's default form: data contract XML
        /// </summary>
        Default,
        /// <summary>
        /// Data contract XML
        /// </summary>
        Xml,
        /// <summary>
        /// DataSet XML with schema, compressed on the wire
        /// </summary>
        XML,
        /// <summary>
        /// DataSet XML with schema, as it is
        /// </summary>
        XMLUncompressed
    }
}
