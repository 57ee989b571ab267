/*
 * Keeps a process-wide registry of skins, keyed by name, and one shared CurrentSkin object whose
 * properties are overwritten when a skin is selected. The static constructor registers two
 * built-in skins and selects Cocoa. Each theme instance exposes a Skins collection; its items, and
 * any items added later, are merged into the registry. A skin requested by name before it is
 * registered is remembered as pending, and it is applied once a merge brings it in.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Themes
{
    /// <summary>
    /// Summary description for AvocetTheme.
    /// </summary>
 
    public class AvocetTheme : ObservableObject
    {
        #region Services

        /// <summary>
        /// Holds at most one name that SetSkin could not find; an empty string means nothing is
        /// waiting.
        /// </summary>
        private static string _pendingSkinName = string.Empty;
        /// <summary>
        /// Uses the default string comparer, so registration checks exact names. GetSkinInfo
        /// compares names through XUtils.GetStringIngoreCase instead.
        /// </summary>
        private static readonly Dictionary<string, AvocetSkin> AllSkins;
        /// <summary>
        /// Created once so that the Skins setter attaches and detaches the same delegate.
        /// </summary>
        private static readonly NotifyCollectionChangedEventHandler UpdateSkinsHandler;
        private ObservableCollection<AvocetSkin> _skins;
        #endregion

        #region Creation

        /// <summary>
        /// AllSkins and CurrentSkin must exist before RegisterSkin and SetSkin run, because both of
        /// those methods use them.
        /// </summary>
        static AvocetTheme()
        {
            UpdateSkinsHandler = UpdateSkins;
            AllSkins = new Dictionary<string, AvocetSkin>();
            // This is the only assignment of CurrentSkin. SetSkin changes the properties of this
            // object rather than replacing it.
            CurrentSkin = new AvocetSkin();

            RegisterSkin(@"<Skin skinName='Avocet.Azure'
resourceId='Skin.Default.Blue' 
text='Avocet Azure'
foregroundColor='#FF000000'  
mouseOverColor='#FFBFDCF1' 
pressedColor='#FF7FB8E2' 
controlBorderColor='#FFABABAB' 
controlBorderMouseOverColor='#FF808080' 
accentColor='#FF0072C6' 
accentForegroundColor='#FFFFFFFF' 
/>");
            RegisterSkin(@"<Skin skinName='Avocet.Cocoa'
resourceId='Skin.Default.Brown' 
text='Avocet Cocoa'
foregroundColor='#FF000000' 
mouseOverColor='#FFE1D3CC' 
pressedColor='#FFC4A799' 
controlBorderColor='#FFABABAB' 
controlBorderMouseOverColor='#FF808080' 
accentColor='#FF895034' 
accentForegroundColor='#FFFFFFFF' 
/>");

            // Both built-in skins are registered by this point, so this call finds Cocoa, copies
            // its values, and leaves no pending name.
            SetSkin(@"Avocet.Cocoa");
        }
        #endregion

        #region Properties

        public static AvocetSkin CurrentSkin { get; private set; }

        public ObservableCollection<AvocetSkin> Skins
        {
            get { return _skins; }
            set
            {
                // Assigning the same collection again is a no-op, so the handler is never attached
                // twice to one collection.
                if (ReferenceEquals(_skins, value))
                {
                    return; //no change
                }

                //detach old event handler
                if (_skins != null)
                {
                    _skins.CollectionChanged -= UpdateSkinsHandler;
                }

                _skins = value;

                // Assigning null detaches the old collection and leaves nothing attached.
                if (value == null)
                {
                    return;
                }

                //initialize new list
                MergeSkins(value);

                //attach new event handler to new list
                value.CollectionChanged += UpdateSkinsHandler;
            }
        }

        public AvocetSkin Current
        {
            get { return CurrentSkin; }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Even an empty collection triggers MergeSkins, which retries any pending skin name.
        /// </summary>
        public AvocetTheme()
        {
            Skins = new ObservableCollection<AvocetSkin>();
        }
        #endregion
        
        #region Services
        // merge the source list into AllSkins
        private static void MergeSkins(IEnumerable<AvocetSkin> sourceList)
        {
            //add all unregistered skins
            foreach (var item in sourceList.Where(item => !AllSkins.ContainsKey(item.SkinName)))
            {
                // Where is evaluated lazily during the loop. A second item with a name already
                // added earlier in the same list is therefore filtered out instead of making Add
                // throw. The first registration of a name wins.
                AllSkins.Add(item.SkinName, item);
            }

            // The pending name is cleared only when SetSkin finds the skin. Otherwise it keeps
            // waiting for a later merge.
            if (string.IsNullOrEmpty(_pendingSkinName))
            {
                return; //none waiting
            }

            if (SetSkin(_pendingSkinName))
            {
                _pendingSkinName = string.Empty;
            }
        }

        private static void UpdateSkins(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only added or replacing items carry NewItems. Removals and resets return here, so
            // removed skins stay registered.
            if (e.NewItems == null)
            {
                return;
            }

            MergeSkins(e.NewItems.OfType<AvocetSkin>());
        }

        public static bool RegisterSkin(AvocetSkin skin)
        {
            // A duplicate name returns false and leaves the existing skin in place.
            if (AllSkins.ContainsKey(skin.SkinName))
            {
                return false;
            }

            AllSkins.Add(skin.SkinName, skin);

            return true;
        }

        public static bool RegisterSkin(XElement sourceElement)
        {
            return RegisterSkin(AvocetSkin.FromXElement(sourceElement));
        }

        public static bool RegisterSkin(string xml)
        {
            return RegisterSkin(AvocetSkin.FromXml(xml));
        }

        public static IEnumerable<AvocetSkin> GetSkins()
        {
            return AllSkins.Values.ToArray();
        }

        /// <summary>
        /// Scans every entry so that the comparison from XUtils.GetStringIngoreCase applies. The
        /// result is the first match in enumeration order, or null when no key matches.
        /// </summary>
        public static AvocetSkin GetSkinInfo(string skinName)
        {
            return (from s in AllSkins where s.Key.Equals(skinName, XUtils.GetStringIngoreCase()) select s.Value).FirstOrDefault();
        }

        public static bool SetSkin(string skinName)
        {
            var newSkin = GetSkinInfo(skinName);
            if (newSkin == null)
            {
                // Only the first unknown name is kept. A later unknown name while another is still
                // pending is dropped, and the call just returns false.
                if (string.IsNullOrEmpty(_pendingSkinName))
                {
                    _pendingSkinName = skinName;
                }
                return false;
            }

            // Values are copied one by one into the shared CurrentSkin. ResourceId is not among
            // them, so CurrentSkin keeps its own.
            CurrentSkin.SkinName = newSkin.SkinName;
            CurrentSkin.SkinDescription = newSkin.SkinDescription;
            CurrentSkin.ForegroundColor = newSkin.ForegroundColor;
            CurrentSkin.MouseOverColor = newSkin.MouseOverColor;
            CurrentSkin.PressedColor = newSkin.PressedColor;
            CurrentSkin.ControlBorderColor = newSkin.ControlBorderColor;
            CurrentSkin.ControlBorderMouseOverColor = newSkin.ControlBorderMouseOverColor;
            CurrentSkin.AccentColor = newSkin.AccentColor;
            CurrentSkin.AccentForegroundColor = newSkin.AccentForegroundColor;
            return true;
        }
        #endregion
   }
}
