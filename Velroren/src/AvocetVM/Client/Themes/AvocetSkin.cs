/*
 * Holds one colour skin as observable properties: a name, a resource id, a description and seven
 * colours. It can be built from XML. FromXElement reads each attribute with a fallback and turns
 * each colour string into a Color through ColorTranslator.FromName. A skin with no name gets a
 * generated name from a counter shared by all instances. When a resource id is present, the
 * description is replaced by the string that ResMgr returns for that id.
 */
using System.Xml.Linq;

using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Media;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Portable.Media;

namespace Velroren.AvocetVM.Client.Themes
{
    /// <summary>
    /// Summary description for AvocetSkin.
    /// </summary>
    public class AvocetSkin : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Guards _skinSequence so that concurrent FromXElement calls never increment the counter
        /// and format a name at the same time.
        /// </summary>
        private static readonly object Lock = new object();
        /// <summary>
        /// Shared by all skins and starts at 0, so the first generated name ends in 1.
        /// </summary>
        private static int _skinSequence;
        private string _skinName;
        private Color _foregroundColor;
        private Color _mouseOverColor;
        private Color _pressedColor;
        private Color _controlBorderColor;
        private Color _controlBorderMouseOverColor;
        private Color _accentColor;
        private Color _accentForegroundColor;
        private string _skinDescription;
        private string _resourceId;
        #endregion

        #region Services

        /// <summary>
        /// Every colour attribute passes through here, including each default name such as Black or
        /// LightBlue.
        /// </summary>
        private static Color FromKnownColor(string colorName)
        {
            return ColorTranslator.FromName(colorName);
        }
        #endregion

        #region Properties

        public string SkinName
        {
            get { return _skinName; }
            set { SetPropertyValue(ref _skinName, value, (string)null); }
        }

        public string ResourceId
        {
            get { return _resourceId; }
            set { SetPropertyValue(ref _resourceId, value, (string)null); }
        }

        public string SkinDescription
        {
            get { return _skinDescription; }
            set { SetPropertyValue(ref _skinDescription, value, (string)null); }
        }

        public Color ForegroundColor
        {
            get { return _foregroundColor; }
            set { SetPropertyValue(ref _foregroundColor, value, (string)null); }
        }

        public Color MouseOverColor
        {
            get { return _mouseOverColor; }
            set { SetPropertyValue(ref _mouseOverColor, value, (string)null); }
        }

        public Color PressedColor
        {
            get { return _pressedColor; }
            set { SetPropertyValue(ref _pressedColor, value, (string)null); }
        }

        public Color ControlBorderColor
        {
            get { return _controlBorderColor; }
            set { SetPropertyValue(ref _controlBorderColor, value, (string)null); }
        }

        public Color ControlBorderMouseOverColor
        {
            get { return _controlBorderMouseOverColor; }
            set { SetPropertyValue(ref _controlBorderMouseOverColor, value, (string)null); }
        }

        public Color AccentColor
        {
            get { return _accentColor; }
            set { SetPropertyValue(ref _accentColor, value, (string)null); }
        }

        public Color AccentForegroundColor
        {
            get { return _accentForegroundColor; }
            set { SetPropertyValue(ref _accentForegroundColor, value, (string)null); }
        }

        #endregion

        #region Construction

        /// <summary>
        /// XElement.Parse throws on malformed XML before any skin is built.
        /// </summary>
        public static AvocetSkin FromXml(string xml)
        {
            return FromXElement(XElement.Parse(xml));
        }

        public static AvocetSkin FromXElement(XElement sourceElement)
        {
            // The fallback is an empty string, so a missing skinName and an empty one both take
            // the generated-name branch.
            var skinName = sourceElement.SafeAttr("skinName", string.Empty);
            if (string.IsNullOrEmpty(skinName))
            {
                //assign a name
                lock (Lock)
                {
                    // The increment and the format happen together under the lock. The first
                    // unnamed skin becomes GeneratedSkinName1, the second GeneratedSkinName2, and
                    // so on for the life of the process.
                    _skinSequence++;
                    skinName = string.Format(@"GeneratedSkinName{0}", _skinSequence);
                }
            }

            // Each colour has its own fallback name. For example, an element without pressedColor
            // gets Blue, and one without controlBorderMouseOverColor gets Silver.
            var result = new AvocetSkin
                {
                    SkinName = skinName,
                    ResourceId = sourceElement.SafeAttr("resourceId", string.Empty),
                    SkinDescription = sourceElement.SafeAttr("text",string.Empty),
                    ForegroundColor = FromKnownColor(sourceElement.SafeAttr("foregroundColor", "Black")),
                    MouseOverColor = FromKnownColor(sourceElement.SafeAttr("mouseOverColor", "LightBlue")),
                    PressedColor = FromKnownColor(sourceElement.SafeAttr("pressedColor", "Blue")),
                    ControlBorderColor = FromKnownColor(sourceElement.SafeAttr("controlBorderColor", "DarkGray")),
                    ControlBorderMouseOverColor = FromKnownColor(sourceElement.SafeAttr("controlBorderMouseOverColor", "Silver")),
                    AccentColor = FromKnownColor(sourceElement.SafeAttr("accentColor", "Gray")),
                    AccentForegroundColor = FromKnownColor(sourceElement.SafeAttr("accentForegroundColor", "Black"))
                };

            // Only a non-empty resourceId triggers the lookup. For resourceId='Skin.Default.Blue'
            // and text='Avocet Azure', the description becomes
            // ResMgr.GetString("Skin.Default.Blue", "Avocet Azure").
            if (!string.IsNullOrEmpty(result.ResourceId))
            {
                result.SkinDescription = ResMgr.GetString(result.ResourceId, result.SkinDescription);
            }

            return result;
        }
        #endregion
    }
}
