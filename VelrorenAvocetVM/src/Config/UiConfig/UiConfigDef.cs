/*
 * Root of the UI config: a layer name, a format version and the mobile screen container. Sort and
 * the XML override method each hand off to the screen container first, and the override method
 * then adds the root's own names, including UiConfig for the root element.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.UiConfig
{
    public class UiConfigDef
    {
        private string _layerName;

        public string LayerName
        {
            get { return _layerName; }
            set { _layerName = value; }
        }

        [XmlIgnore]
        public Version FormatVersion { get; set; }
        public string FormatVersionForXml
        {
            get
            {
                string rslt = null;

                // An unset FormatVersion gives null, so no FormatVersion attribute is written.
                if (FormatVersion != null)
                    rslt = FormatVersion.ToString();

                return rslt;
            }

            set
            {
                // The Version constructor throws on null or on text that is not two to four
                // dot-separated numbers; for example, "2.1" parses but "2.x" fails.
                FormatVersion = new Version(value);
            }
        }
        public MobileScreenContainerDef ScreenContainer { get; set; }
		
		public void Sort()
		{
            // With no container there is nothing to sort, and no error is raised.
            if (ScreenContainer != null)
				ScreenContainer.Sort();
		}

        public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
            // Builds on the container's overrides, which include the screen and base-element ones,
            // so one object covers the whole UI config tree.
            xao = MobileScreenContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            
            var type = typeof (UiConfigDef);
            xao.AppendTypeAttributeOverride(type, "UiConfig");
            xao.AppendAttributeAttributeOverride(type, "LayerName");
            xao.AppendAttributeAttributeOverride(type, "FormatVersionForXml", "FormatVersion");
            xao.AppendElementAttributeOverride(type, "ScreenContainer", "screens");
            return xao;
        }
    }
}
