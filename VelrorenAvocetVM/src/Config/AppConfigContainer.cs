/*
 * Holds two optional enum settings, each reachable as a typed nullable property and as a string
 * twin for XML. XmlIgnore on the typed properties means XmlSerializer reads and writes only the
 * string forms, and both forms share one backing field per setting.
 */
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config
{
    public class AppConfigContainer
    {
        private AppConfigPlatformTarget? _platformTarget;
        private AppConfigExtensionType? _extensionType;

        [XmlIgnore]
        public AppConfigPlatformTarget? PlatformTarget
        {
            [DebuggerStepThrough]
            get { return _platformTarget; }
            [DebuggerStepThrough]
            set { _platformTarget = value; }
        }

        /// <summary>
        /// When the setting is unset the getter yields null, so XmlSerializer leaves the element
        /// out. Otherwise it yields the enum member name from ToString.
        /// </summary>
        public string PlatformTargetForXml
        {
            get
            {
                if (!_platformTarget.HasValue)
                {
                    return null;
                }
                return _platformTarget.Value.ToString();
            }
            // Turning text back into an enum is left to MiscUtils.GetEnumValue. What it returns
            // for null or an unknown name is what gets stored.
            set { _platformTarget = MiscUtils.GetEnumValue<AppConfigPlatformTarget>(value); }
        }

        [XmlIgnore]
        public AppConfigExtensionType? ExtensionType
        {
            [DebuggerStepThrough]
            get { return _extensionType; }
            [DebuggerStepThrough]
            set { _extensionType = value; }
        }

        public string ExtensionTypeForXml
        {
            get
            {
                if (!_extensionType.HasValue)
                {
                    return null;
                }
                return _extensionType.Value.ToString();
            }
            // Mirrors PlatformTargetForXml for the extension type setting.
            set { _extensionType = MiscUtils.GetEnumValue<AppConfigExtensionType>(value); }
        }
    }
}
