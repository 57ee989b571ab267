using System;
using System.Xml.Linq;

using Velroren.AvocetVM.Client.Shell;
using Velroren.AvocetVM.Client.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Base for toolbars whose items depend on the current screen. The listener and screen context
    /// are supplied by subclasses.
    /// </summary>
    public abstract class DynamicToolbarBase : LocalizableObject
    {
        /// <summary>
        /// Settable after construction, so a toolbar can be rebound to another listener.
        /// </summary>
        public IToolbarListener ToolbarListener { get; set; }

        protected UserScreenContextInfo UserScreenContextInfo { get; private set; }
        /// <summary>
        /// Both ids stay null when no screen context is given. Subclasses must allow for null.
        /// </summary>
        protected string ScreenConfigId { get; private set; }
        protected string ScreenId { get; private set; }

        /// <Summary>
        /// Private constructor for a dynamic toolbar.
        /// </Summary>
        private DynamicToolbarBase() { }

        /// <Summary>
        /// Protected constructor for a dynamic toolbar.
        /// </Summary>
        protected DynamicToolbarBase(IToolbarListener toolbarListener, UserScreenContextInfo userScreenContextInfo = null)
            : this()
        {
            ToolbarListener = toolbarListener;
            UserScreenContextInfo = userScreenContextInfo;
            // The context is optional. Without it the screen ids are never set, because their
            // setters are private.
            if (UserScreenContextInfo != null)
            {
                ScreenConfigId = UserScreenContextInfo.ScreenConfigId;
                ScreenId = UserScreenContextInfo.ScreenId;
            }
        }

        /// <summary>
        /// Takes the root of the toolbar xml. The current application id comes from DataConfig.
        /// </summary>
        protected void AdjustToolXmlForSecurity(XElement rootNode)
        {
            string appId = DataConfig.AppId;
        }
    }

    /// <summary>
    /// String values for toolbar item types. They are compared as plain strings, so their spelling
    /// and casing must match the toolbar configuration exactly.
    /// </summary>
    public class MenuTypeEnum
    {
        /// <summary>
        /// The casing is mixed across entries (for example appPicker against dropdown). Keep each
        /// value exactly as written.
        /// </summary>
        public const string Gallery = "gallery";
        public const string Color = "color";
        public const string Menu = "menu";
        public const string Action = "action";
        public const string Toggle = "toggle";
        public const string AppPicker = "appPicker";
        public const string ZoomPicker = "zoomPicker";
        public const string DropDown = "dropdown";
        public const string SplitDropDown = "splitdropdown";
        public const string Numeric = "numeric";
        public const string DateDropDown = "dateDropDown";
        public const string DateNavButtons = "dateNavButtons";
        public const string DateTimeDropDown = "dateTimeDropDown";
        public const string Enabler = "enabler";
        public const string Text = "text";
        public const string Separator = "separator";
        public const string Label = "label";
    }

    /// <summary>
    /// Identifiers of the built-in toolbar items. They are matched as strings against item ids in
    /// toolbar definitions.
    /// </summary>
    public class ToolbarItemId
    {
        /// <summary>
        /// Renaming a value changes the id that toolbar definitions must use to refer to the item.
        /// </summary>
        public const string New = "New";
        public const string Save = "Save";
        public const string SaveMoveNext = "SaveMoveNext";
        public const string SaveMovePrevious = "SaveMovePrevious";
        public const string Delete = "Delete";
        public const string Duplicate = "Duplicate";
        public const string CancelChanges = "CancelChanges";
        public const string Next = "Next";
        public const string Previous = "Previous";
        public const string Cancel = "Cancel";
        public const string ResetToDefault = "ResetToDefault";
        public const string DiagnosticInfo = "DiagnosticInfo";
        public const string AddContextHelpLink = "AddContextHelpLink";
        public const string Generate = "Generate";
        public const string GenerateFullMetric = "GenerateFullMetric";
        public const string GenerateFullImperial = "GenerateFullImperial";
        public const string ExcelExport = "ExcelExport";
        public const string ResourceExport = "ResourceExport";
        public const string Item = "Item";
        public const string Reload = "Reload";
        public const string TargetAppId = "TargetAppId";
        public const string TargetAppIdAndLayer = "TargetAppIdAndLayer";
        public const string Export = "Export";
        public const string Import = "Import";
        public const string GetSql = "GetSql";

        /// <summary>
        /// The blank lines only group related ids; they carry no meaning.
        /// </summary>
        public const string EditChart = "EditChart";

        public const string EditValidations = "EditValidations";
        public const string HideValidations = "HideValidations";   
        public const string EditScripts = "EditScripts";

        public const string EditScreenLayout = "EditScreenLayout";  
        public const string Close = "Close";
        public const string Recalculate = "Recalculate";
        public const string RecalculateAll = "RecalculateAll";
        public const string DatesToCurrentDay = "DatesToCurrentDay";
        public const string DatesToPreviousDay = "DatesToPreviousDay";
        public const string DatesToCurrentMonth = "DatesToCurrentMonth";
        public const string DatesToPreviousMonth = "DatesToPreviousMonth";
        public const string DatesToBeginningOfMonth = "DatesToBeginningOfMonth";
        public const string CopyToClipboard = "CopyToClipboard";
        public const string ItemSetup = "ItemSetup";
        public const string HistoryFrom = "HistoryFrom";
        public const string HistoryTo = "HistoryTo";
    }

    /// <summary>
    /// Current Date Methods
    /// </summary>
    public class CurrentDateMethods
    {
        /// <summary>
        /// Default
        /// </summary>
        public const string Default = "Default";

        /// <summary>
        /// Navigation Date
        /// </summary>
        public const string NavigationDate = "NavigationDate";
    }

    /// <summary>
    /// Static class for command line arguments
    /// </summary>
    public static class CmdArguments
    {
        /// <summary>
        /// Command line arguments used for authentication overrides in dev mode
        /// </summary>
        public static string UserName = "username";

        /// <summary>
        /// Command line arguments used for authentication overrides in dev mode
        /// </summary>
        public static string Password = "password";

        /// <summary>
        /// Command line arguments used for authentication overrides in dev mode
        /// </summary>
        public static string AppId = "appid";

        /// <summary>
        /// Command line arguments used for authentication overrides in dev mode
        /// </summary>
        public static string Culture = "culture";

        /// <summary>
        /// Command line arguments used for authentication overrides in dev mode
        /// </summary>
        public static string TreeNodeId = "treenodeid";

        /// <summary>
        /// Command line arguments used for navigation item by name in dev mode
        /// </summary>
        public static string ItemName = "itemname";

        /// <summary>
        /// Command line arguments used for navigation item by type in dev mode
        /// </summary>
        public static string ItemType = "itemtype";

        /// <summary>
        /// Command line arguments used for navigation item by id in dev mode
        /// </summary>
        public static string ItemId = "itemid";

        /// <summary>
        /// Command line arguments used for navigation view date in dev mode
        /// </summary>
        public static string AsOfDate = "asofdate";

        /// <summary>
        /// Command line arguments used for navigation history date in dev mode
        /// </summary>
        public static string HistoryDate = "historydate";

        /// <summary>
        /// Command line arguments used for Chart in dev mode
        /// </summary>
        public static string Chart = "chart";

        /// <summary>
        /// Command line arguments used for navigation style overrides in dev mode
        /// </summary>
        public static string NavStyle = "navstyle";

        /// <summary>
        /// Command line arguments used for tree style overrides in dev mode
        /// </summary>
        public static string TreeStyle = "treestyle";

        /// <summary>
        /// Command line arguments used for history style overrides in dev mode
        /// </summary>
        public static string HistoryStyle = "historystyle";

        /// <summary>
        /// Command line arguments used for chart style overrides in dev mode
        /// </summary>
        public static string ChartStyle = "chartstyle";

        /// <summary>
        /// Command line arguments used for license filepath overrides in dev mode
        /// </summary>
        public static string LicenseFilePath = "licensefilepath";

        /// <summary>
        /// Command line arguments used for read only mode overrides
        /// </summary>
        public static string ReadOnly = "readonly";

        /// <summary>
        /// Command line arguments used for navigation ribbon style overrides in dev mode
        /// </summary>
        public static string RibbonStyle = "ribbonstyle";

        /// <summary>
        /// Command line arguments used for navigation error style overrides in dev mode
        /// </summary>
        public static string ErrorStyle = "errorstyle";

        /// <summary>
        /// Command line arguments used for control splash screen display in dev mode
        /// </summary>
        public static string ShowSplash = "showsplash";

        /// <summary>
        /// Command line arguments - put an indication in the status bar if an existing
        /// navigation item matches a parameter set targeting a navigatable item with a unique name,
        /// and open this existing item, instead of refreshing data.
        /// </summary>
        public static string UseExisting = "useexisting";
    }
}
