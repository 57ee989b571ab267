using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Client.Shell.Core.Tools;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Toolbars and tools are found by name; dispose the container to release what it built.
    /// </summary>
    public interface IDynamicToolContainer : IDisposable
    {
        void Init (XElement rootNode);
        /// <summary>
        /// When toolbarName is null the call does not name a target toolbar.
        /// </summary>
        void AddTool (XElement toolConfiguration, string toolbarName = null);
        void AddToolAsSubItem (XElement menuConfig, string parentMenuName);
        void AddDynamicAction (XElement actionNode, String itemType, String imageResource = null);
        /// <summary>
        /// Overload that takes a ToolbarAction in place of an XML action node.
        /// </summary>
        void AddDynamicAction( ToolbarAction action, string toolbarName, string imageResource=null);
        void Unload();

        #region Availablitiy Managers

        /* Availability Notes
         * 
         * In Mobile Core, by default, tools are visible. Keep this in mind.
         * Also, By default, all tools are available. Keep this in mind. Prior to this
         * release, default visibility was different for tools than toolbars.
         */


        void EnableToolbars (params string [] toolbarNames);
        /// <summary>
        /// The Except variants act on every toolbar apart from the ones named.
        /// </summary>
        void EnableToolbarsExcept (params string [] toolbarNames);
        void DisableToolbars (params string[] toolbarNames);
        void DisableToolbarsExcept (params string [] toolbarNames);
        bool IsToolbarVisible (string toolbarName);
        Boolean HasVisibleToolbars { get; }
        void ShowToolbars (params string[] toolbarNames);
        void HideToolbars (params string[] toolbarNames);
        void HideAllToolbarsExcept (params string[] toolbarNames);
        void LockToolbars();
        void UnlockToolbars();

        bool DoesToolExist(string toolName);
        Boolean IsToolVisible (string toolName);
        Boolean IsToolEnabled(string toolName);

        /// <summary>
        /// TTool must derive from LocalizableObject.
        /// </summary>
        TTool GetTool<TTool>(string toolName) where TTool : Velroren.AvocetVM.Client.Shell.LocalizableObject;

        void SetToolCaption(string toolName, string caption);
        void SetToolTip (String toolName, String text);
        void EnableTool (String toolName, bool enable = true);
        void ShowTool (String toolName, bool show = true);

        /// <summary>
        /// Recursive defaults to true, so submenu items are affected as well; params comes after
        /// it, so any call that lists names must pass recursive first.
        /// </summary>
        void EnableMenuItems (Boolean recursive = true, params string [] toolNames);
        void DisableMenuItems (Boolean recursive = true, params string [] toolNames);
        #endregion

        #region Value Managers

        /* Value Notes
         * 
         * The Value of a tool is a primitive value that is generally displayed
         * to the user and can also be changed by the user. All value retrieval
         * and assignment should be defined in the implementing classes rather
         * than handled in the individual screens.
         * 
         * 
         * 
         * Use Cases
         * There are no screens in Mobile core that need get or set tool values
         * except for screens that have transient tools for which they provide
         * a screen-defined behavior. For example, the Survey Screen sets the
         * Survey.Range tool value, which it does not re-read back from the
         * database, but is used to set up the contents of the drop-down.
         * 
         * It is more appropriate for this responsibility to be in Survey.cs
         * Rather than Survey.Screen.cs, as this transient tool has no "owner"
         * per se other than the view.
         * 
         * This provides consistent handling for all tools that participate in get/set values
         * from the drop-down.
         * 
         * 
         * Note about "tailored" tools.
         * Tailored tools are those that depend on platform. For example,
         * it is desirable for a Range drop-down to reverse its initial state
         * in some platforms, compared to other platforms: Range used to do this
         * on the web, but not on the Mobile app. Interpreting value changes
         * and value sources is needed to allow this customization to be handled
         * by the screen rather than needing to include platform code in the screen
         * implementation. These options are built in to this class API:
         *  ValueChangedSource describes where the value change originated from.
         *  
         */
        TValue GetToolValue<TValue> (String toolName);
        /// <summary>
        /// When fireEvents is false the value is set without raising change events.
        /// </summary>
        void SetToolValue<TValue>(String toolName, TValue value, Boolean fireEvents = true);

        Tuple<string, TValue> [] GetToolValues<TValue>(params String [] toolNames);
        void SetToolValues<TValue> (params Tuple<string, TValue>[] toolsAndValues);

        /// <summary>
        /// Nullable, so a tool with no drop-down can be told apart from an empty one.
        /// </summary>
        int? GetDropDownCount (string toolName);
        ICollection<KeyValuePair<TKey, string>> GetDropDownValues<TKey>(string toolName);

        /// <summary>
        /// InitialValue is the value selected once the list has been replaced.
        /// </summary>
        void SetDropDownValues<T> (string toolName, ICollection<KeyValuePair<T, string>> keyValuePairs, T initialValue);
        #endregion
    }
}
