/*
 * Holds four mobile feature settings and loads them for an app id from a cached configuration
 * node. Get starts from defaults (all three flags true, max count 1000) and returns them unchanged
 * when no "mobileFeatures" node exists. Otherwise it builds XML attribute overrides that bind
 * camel-cased element names to the properties, and returns the node deserialized with them.
 */
using System.Xml.Serialization;
using System;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.MobileFeatures
{
    public class MobileFeatures
    {
        public bool EnableSourceTypeColorDisplay { get; set; }
        public bool ItemRefUseDefault { get; set; }
        public bool ItemRefUseCurrentRoute { get; set; }
        public long ItemRefMaxCount { get; set; }

        #region Custom Serialization

        /// <summary>
        /// Adds the root name and one element name per property to the given overrides object, then
        /// returns that same object so calls can be chained.
        /// </summary>
        public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion,
                                                                        bool isSerializing)
        {
            var tgt = typeof(MobileFeatures);
            xao.AppendRootAttributeOverride(tgt, "mobileFeatures");
            xao.AppendElementAttributeOverride(tgt, "EnableSourceTypeColorDisplay", "enableSourceTypeColorDisplay");
            xao.AppendElementAttributeOverride(tgt, "ItemRefUseDefault", "itemRefUseDefault");
            xao.AppendElementAttributeOverride(tgt, "ItemRefUseCurrentRoute", "itemRefUseCurrentRoute");
            xao.AppendElementAttributeOverride(tgt, "ItemRefMaxCount", "itemRefMaxCount");
            return xao;
        }

        public static MobileFeatures Get(string appId)
        {
            var mf = new MobileFeatures()
            {
                EnableSourceTypeColorDisplay = true,
                ItemRefUseDefault = true,
                ItemRefUseCurrentRoute = true,
                ItemRefMaxCount = 1000
            };

            var elem = ConfigCache.GetUnknownNode(appId, "mobileFeatures");
            var version = new Version("1.0.0.0");

            if (elem == null)
            {
                //return default state
                return mf;
            }

            var xao = new XmlAttributeOverrides();
            // The overrides have to be built before deserializing, because they are what binds the
            // node's camel-cased element names to these properties.
            xao = AppendXmlAttributeOverrides(xao, version, false);
            mf = elem.Deserialize<MobileFeatures>(xao);

            return mf;
        }

        #endregion
    }
}
