/*
 * Holds four flags saying whether a control map's grid, label, input and display controls are
 * enabled for one row, plus a Disabler string. The main constructor derives the flags from the
 * map, the row's state and the type's Crud permissions. The other constructors set the flags
 * directly, and the & operator combines two instances flag by flag. ControlMapManager stores one
 * per map and row, and the setters let callers adjust a stored instance.
 */
using System.Data;
using Velroren.AvocetVM.Security;

namespace Velroren.AvocetVM.UI
{
    public class EnabledInfo
    {
        private bool _isGridEnabled;
        private bool _isLabelEnabled;
        private bool _isInputEnabled;
        private bool _isDisplayEnabled;
        /// <summary>
        /// Starts empty and no constructor here sets it, so copies and &amp; results also start
        /// empty.
        /// </summary>
        private string _disabler = string.Empty;

        /// <summary>
        /// Get and set the EnabledInfo.Disabler.
        /// </summary>
        public string Disabler
        {
            get
            {
                return _disabler;
            }
            set
            {
                _disabler = value;
            }
        }


        /// <summary>
        /// Each flag is on only if the map enables that control type, the row may change, and
        /// typeCrud allows Update. A change-on-new-only map is locked for any row not in the Added
        /// state. Example: such a map on a Modified row gets all four flags false whatever the
        /// permissions. typeCrud must be non-null.
        /// </summary>
        public EnabledInfo(ControlMap controlMap, Crud typeCrud, DataRowState dataRowState)
        {
            bool isAllowedToChange = true;
            if (controlMap.AllowChangeOnNewOnly && dataRowState != DataRowState.Added)
            {
                isAllowedToChange = false;
            }

            bool isInputTypeEnabled = true;

            if (!typeCrud.Update)
            {
                isInputTypeEnabled = false;
            }
            _isGridEnabled = controlMap.IsControlEnabled(ControlTypesEnum.Grid) && isAllowedToChange && isInputTypeEnabled;
            _isLabelEnabled = controlMap.IsControlEnabled(ControlTypesEnum.Label) && isAllowedToChange && isInputTypeEnabled;
            _isInputEnabled = controlMap.IsControlEnabled(ControlTypesEnum.Input) && isAllowedToChange && isInputTypeEnabled;
            _isDisplayEnabled = controlMap.IsControlEnabled(ControlTypesEnum.Display) && isAllowedToChange && isInputTypeEnabled;
        }

        public EnabledInfo() : this(true, true, true, true, false) { }

        /// <summary>
        /// Copies only the four flags.
        /// </summary>
        public EnabledInfo(EnabledInfo copyEnableInfo) : this(copyEnableInfo.IsGridEnabled, copyEnableInfo.IsLabelEnabled, copyEnableInfo.IsInputEnabled, copyEnableInfo.IsDisplayEnabled, false) { }
        public EnabledInfo(bool isGridEnabled, bool isLabelEnabled, bool isInputEnabled, bool isDisplayEnabled)
            : this(isGridEnabled, isLabelEnabled, isInputEnabled, isDisplayEnabled, false)
        {

        }

        private EnabledInfo(bool isGridEnabled, bool isLabelEnabled, bool isInputEnabled, bool isDisplayEnabled, bool isPrivate)
        {
            this._isGridEnabled = isGridEnabled;
            this._isLabelEnabled = isLabelEnabled;
            this._isInputEnabled = isInputEnabled;
            this._isDisplayEnabled = isDisplayEnabled;
        }

        /// <summary>
        /// Each result flag is true only when both operands have it. A new instance is returned and
        /// neither operand changes. Both operands must be non-null.
        /// </summary>
        public static EnabledInfo operator &(EnabledInfo x, EnabledInfo y)
        {
            return new EnabledInfo(
                x._isGridEnabled && y._isGridEnabled, x._isLabelEnabled && y._isLabelEnabled, x._isInputEnabled && y._isInputEnabled, x._isDisplayEnabled && y._isDisplayEnabled);
        }

        public bool IsGridEnabled
        {
            get
            {
                return _isGridEnabled;
            }
            set
            {
                _isGridEnabled = value;
            }
        }

        public bool IsLabelEnabled
        {
            get
            {
                return _isLabelEnabled;
            }
            set
            {
                _isLabelEnabled = value;
            }
        }

        public bool IsInputEnabled
        {
            get
            {
                return _isInputEnabled;
            }
            set
            {
                _isInputEnabled = value;
            }
        }

        public bool IsDisplayEnabled
        {
            get
            {
                return _isDisplayEnabled;
            }
            set
            {
                _isDisplayEnabled = value;
            }
        }
    }
}
