/*
 * Turns a UiConfig XML element into a UiConfigDef. It picks the format version from the element's
 * FormatVersion attribute, gets the attribute overrides for that version, and deserializes through
 * a serializer cache. The overrides and the cache are static, so every caller in the process
 * shares them.
 */
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.UiConfig
{
    public class UiConfigParser
    {
        private readonly static Version _BaseVersion = new Version("2.1.0.0");

        private static readonly Version _CurrentFormatVersion = new Version("2.1.0.0");

        private static readonly XmlSerializerCache SerializerCache = new XmlSerializerCache();
        private static XmlAttributeOverrides _xoa;

        #region *** Public Properties ***

        public static Version CurrentFormatVersion { get { return _CurrentFormatVersion; } }

        #endregion


        #region *** Public Methods ***

        public static UiConfigDef Parse(XElement uiConfig)
        {
            UiConfigDef rslt = null;

            if (uiConfig != null)
            {
                string versionString = uiConfig.SafeAttr("FormatVersion");
                // A missing FormatVersion attribute falls back to a clone of _BaseVersion. An
                // attribute that is present but malformed makes the Version constructor throw.
                XmlAttributeOverrides xao = GetXmlAttributeOverrides(versionString != null ? new Version(versionString) : VersionUtils.Clone(_BaseVersion, true), isSerializing: false);

                // A null input skips this step and returns null without throwing.
                rslt = XUtils.Deserialize<UiConfigDef>(uiConfig, xao, SerializerCache);
            }

            return rslt;
        }

        private static XmlAttributeOverrides GetXmlAttributeOverrides(Version formatVersion, bool isSerializing)
        {
            // The overrides are built once, from the version passed on the first call. The same
            // object is then returned for every later call, whatever version or isSerializing
            // value is asked for.
            if (_xoa == null)
            {
                var xao = new XmlAttributeOverrides();
                UiConfigDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
                _xoa = xao;
            }

            return _xoa;
        }
        #endregion
    }
}
