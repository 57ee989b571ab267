using System;
using Velroren.AvocetVM.Utilities;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Layer
{
    public class LayerReader
    {
        /// <summary>
        /// The attribute value goes straight to the Version constructor, so a value that is not in
        /// "major.minor[.build[.revision]]" form throws.
        /// </summary>
        public static Version GetVersion(XElement metaDataNode)
        {
            Version version = new Version(metaDataNode.SafeAttr("version"));
            return version;
        }

        public static Version GetFormatVersion(XElement metaDataNode)
        {
            Version version = new Version(metaDataNode.SafeAttr("formatVersion"));
            return version;
        }

        /// <summary>
        /// Returns whatever SafeAttr gives for a missing attribute, with no further check.
        /// </summary>
        public static string GetLayerName(XElement metaDataNode)
        {
            string layerName = metaDataNode.SafeAttr("layerName");
            return layerName;
        }
    }
}
