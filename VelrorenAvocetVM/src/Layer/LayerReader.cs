/*
 * Reads layer metadata from XML element attributes: the version and format version are parsed into
 * Version objects, which throws on malformed text, and the layer name is returned as is.
 */
using System;
using Velroren.AvocetVM.Utilities;
using System.Xml.Linq;

namespace Velroren.AvocetVM.Layer
{
    public class LayerReader
    {
        public static Version GetVersion(XElement metaDataNode)
        {
            return new Version(metaDataNode.SafeAttr("version"));
        }

        public static Version GetFormatVersion(XElement metaDataNode)
        {
            return new Version(metaDataNode.SafeAttr("formatVersion"));
        }

        public static string GetLayerName(XElement metaDataNode)
        {
            return metaDataNode.SafeAttr("layerName");
        }
    }
}
