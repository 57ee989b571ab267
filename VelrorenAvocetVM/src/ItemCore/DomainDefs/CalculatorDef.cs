
/*
 * Gives typed, lazily cached access to the item definition registered under the type code
 * CALCULATOR and to each of its property definitions. Each getter calls ItemTypeDefCache once,
 * passing the literal type code and an upper-case property code, keeps the result in a
 * per-instance backing field and returns that field on later reads. The getters do not depend on
 * one another and need no call order. The properties cover calculator settings, nine numbered
 * coefficients, output and rate inputs paired with unit codes, and the same audit and row codes
 * other definitions use.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Each instance caches separately, so holding one CalculatorDef and reusing it avoids repeated
    /// first-time lookups for the same codes.
    /// </summary>
    public class CalculatorDef
    {
        /// <summary>
        /// Backing field for Def; stays null until first read, and after it too if the cache
        /// returned null.
        /// </summary>
        ItemDef _def;

        /// <summary>
        /// One backing field per getter, each filled only on that getter's first read and never
        /// reset afterwards.
        /// </summary>
        ItemPropertyDef _calcFunc;
        ItemPropertyDef _calcId;
        ItemPropertyDef _calcWorkflow;
        /// <summary>
        /// Nine coefficient fields, one per code COEFF1 to COEFF9.
        /// </summary>
        ItemPropertyDef _coeff1;
        ItemPropertyDef _coeff2;
        ItemPropertyDef _coeff3;
        ItemPropertyDef _coeff4;
        ItemPropertyDef _coeff5;
        ItemPropertyDef _coeff6;
        ItemPropertyDef _coeff7;
        ItemPropertyDef _coeff8;
        ItemPropertyDef _coeff9;
        ItemPropertyDef _createSource;
        ItemPropertyDef _dbId;
        ItemPropertyDef _endDatetime;
        ItemPropertyDef _eventType;
        ItemPropertyDef _itemId;
        ItemPropertyDef _lastUpdtDate;
        ItemPropertyDef _lastUpdtUser;
        ItemPropertyDef _name;
        ItemPropertyDef _output;
        ItemPropertyDef _outputUom;
        ItemPropertyDef _period;
        ItemPropertyDef _rowId;
        ItemPropertyDef _rowStatus;
        ItemPropertyDef _startDatetime;
        ItemPropertyDef _version;
        // Wet Prod Item Inputs
        ItemPropertyDef _gor;
        ItemPropertyDef _gorUom;
        ItemPropertyDef _cgr;
        ItemPropertyDef _cgrUom;
        ItemPropertyDef _wc;
        ItemPropertyDef _wcUom;
        ItemPropertyDef _wgr;
        ItemPropertyDef _wgrUom;
        ItemPropertyDef _oiw;
        ItemPropertyDef _oiwUom;
        /// <summary>
        /// UpdateSource is declared after the rate inputs here and its getter is last in the class,
        /// yet it is a general property like CreateSource rather than one of those inputs.
        /// </summary>
        ItemPropertyDef _updateSource;

        /// <summary>
        /// Returns the ItemDef for type code CALCULATOR. A null result from GetItemDef is not kept
        /// in a useful way, so the lookup repeats on every read until it returns a value.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("CALCULATOR");
                }
                return _def;
            }
        }
        /// <summary>
        /// CALC_FUNC, CALC_ID and CALC_WORKFLOW are three independent codes; reading one does not
        /// load the others.
        /// </summary>
        public ItemPropertyDef CalcFunc
        {
            get
            {
                if (_calcFunc == null)
                {
                    _calcFunc = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CALC_FUNC");
                }
                return _calcFunc;
            }
        }
        public ItemPropertyDef CalcId
        {
            get
            {
                if (_calcId == null)
                {
                    _calcId = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CALC_ID");
                }
                return _calcId;
            }
        }
        public ItemPropertyDef CalcWorkflow
        {
            get
            {
                if (_calcWorkflow == null)
                {
                    _calcWorkflow = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CALC_WORKFLOW");
                }
                return _calcWorkflow;
            }
        }
        /// <summary>
        /// The coefficient codes join the word and the digit without an underscore (COEFF1, not
        /// COEFF_1); the string must match the cache's key exactly or the lookup goes to another
        /// code.
        /// </summary>
        public ItemPropertyDef Coeff1
        {
            get
            {
                if (_coeff1 == null)
                {
                    _coeff1 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF1");
                }
                return _coeff1;
            }
        }
        public ItemPropertyDef Coeff2
        {
            get
            {
                if (_coeff2 == null)
                {
                    _coeff2 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF2");
                }
                return _coeff2;
            }
        }
        public ItemPropertyDef Coeff3
        {
            get
            {
                if (_coeff3 == null)
                {
                    _coeff3 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF3");
                }
                return _coeff3;
            }
        }
        public ItemPropertyDef Coeff4
        {
            get
            {
                if (_coeff4 == null)
                {
                    _coeff4 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF4");
                }
                return _coeff4;
            }
        }
        public ItemPropertyDef Coeff5
        {
            get
            {
                if (_coeff5 == null)
                {
                    _coeff5 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF5");
                }
                return _coeff5;
            }
        }
        public ItemPropertyDef Coeff6
        {
            get
            {
                if (_coeff6 == null)
                {
                    _coeff6 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF6");
                }
                return _coeff6;
            }
        }
        public ItemPropertyDef Coeff7
        {
            get
            {
                if (_coeff7 == null)
                {
                    _coeff7 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF7");
                }
                return _coeff7;
            }
        }
        public ItemPropertyDef Coeff8
        {
            get
            {
                if (_coeff8 == null)
                {
                    _coeff8 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF8");
                }
                return _coeff8;
            }
        }
        /// <summary>
        /// COEFF9 is the highest coefficient code defined; supporting another one means a new field
        /// and a getter of this same shape.
        /// </summary>
        public ItemPropertyDef Coeff9
        {
            get
            {
                if (_coeff9 == null)
                {
                    _coeff9 = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "COEFF9");
                }
                return _coeff9;
            }
        }
        /// <summary>
        /// CREATE_SOURCE is cached separately from UPDATE_SOURCE at the end of the class.
        /// </summary>
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CREATE_SOURCE");
                }
                return _createSource;
            }
        }
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "DB_ID");
                }
                return _dbId;
            }
        }
        /// <summary>
        /// END_DATETIME and START_DATETIME are separate lookups with no check relating them.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "END_DATETIME");
                }
                return _endDatetime;
            }
        }
        /// <summary>
        /// Returns whatever definition the cache has for EVENT_TYPE; the getter does not inspect
        /// it.
        /// </summary>
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "EVENT_TYPE");
                }
                return _eventType;
            }
        }
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "ITEM_ID");
                }
                return _itemId;
            }
        }
        /// <summary>
        /// LAST_UPDT_DATE and LAST_UPDT_USER keep the shortened UPDT spelling in both the property
        /// name and the code string.
        /// </summary>
        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "LAST_UPDT_DATE");
                }
                return _lastUpdtDate;
            }
        }
        public ItemPropertyDef LastUpdtUser
        {
            get
            {
                if (_lastUpdtUser == null)
                {
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "LAST_UPDT_USER");
                }
                return _lastUpdtUser;
            }
        }
        /// <summary>
        /// NAME is looked up under CALCULATOR only, so this definition is distinct from any NAME
        /// property of another item type.
        /// </summary>
        public ItemPropertyDef Name
        {
            get
            {
                if (_name == null)
                {
                    _name = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "NAME");
                }
                return _name;
            }
        }
        /// <summary>
        /// OUTPUT and OUTPUT_UOM follow the same pattern as the rate inputs: a value code and a
        /// separate code with the _UOM suffix.
        /// </summary>
        public ItemPropertyDef Output
        {
            get
            {
                if (_output == null)
                {
                    _output = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "OUTPUT");
                }
                return _output;
            }
        }
        public ItemPropertyDef OutputUom
        {
            get
            {
                if (_outputUom == null)
                {
                    _outputUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "OUTPUT_UOM");
                }
                return _outputUom;
            }
        }
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "PERIOD");
                }
                return _period;
            }
        }
        /// <summary>
        /// ROW_ID, ITEM_ID and DB_ID are three separate codes, each with its own cache field.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "ROW_ID");
                }
                return _rowId;
            }
        }
        public ItemPropertyDef RowStatus
        {
            get
            {
                if (_rowStatus == null)
                {
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "ROW_STATUS");
                }
                return _rowStatus;
            }
        }
        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "START_DATETIME");
                }
                return _startDatetime;
            }
        }
        /// <summary>
        /// VERSION is fetched like any other property; nothing here compares or increments it.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "VERSION");
                }
                return _version;
            }
        }
        /// <summary>
        /// From here on each rate input comes as a pair: the plain code (GOR, CGR, WC, WGR, OIW)
        /// and the same code with _UOM. The two getters of a pair are independent, so code that
        /// needs both must read both.
        /// </summary>
        public ItemPropertyDef Gor
        {
            get
            {
                if (_gor == null)
                {
                    _gor = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "GOR");
                }
                return _gor;
            }
        }
        public ItemPropertyDef GorUom
        {
            get
            {
                if (_gorUom == null)
                {
                    _gorUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "GOR_UOM");
                }
                return _gorUom;
            }
        }
        /// <summary>
        /// CGR pair; same shape as the GOR pair above.
        /// </summary>
        public ItemPropertyDef Cgr
        {
            get
            {
                if (_cgr == null)
                {
                    _cgr = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CGR");
                }
                return _cgr;
            }
        }
        public ItemPropertyDef CgrUom
        {
            get
            {
                if (_cgrUom == null)
                {
                    _cgrUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "CGR_UOM");
                }
                return _cgrUom;
            }
        }
        /// <summary>
        /// WC pair; its code is two letters with no suffix on the value side.
        /// </summary>
        public ItemPropertyDef Wc
        {
            get
            {
                if (_wc == null)
                {
                    _wc = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "WC");
                }
                return _wc;
            }
        }
        public ItemPropertyDef WcUom
        {
            get
            {
                if (_wcUom == null)
                {
                    _wcUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "WC_UOM");
                }
                return _wcUom;
            }
        }
        /// <summary>
        /// WGR pair.
        /// </summary>
        public ItemPropertyDef Wgr
        {
            get
            {
                if (_wgr == null)
                {
                    _wgr = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "WGR");
                }
                return _wgr;
            }
        }
        public ItemPropertyDef WgrUom
        {
            get
            {
                if (_wgrUom == null)
                {
                    _wgrUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "WGR_UOM");
                }
                return _wgrUom;
            }
        }
        /// <summary>
        /// OIW pair, the last of the rate inputs.
        /// </summary>
        public ItemPropertyDef Oiw
        {
            get
            {
                if (_oiw == null)
                {
                    _oiw = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "OIW");
                }
                return _oiw;
            }
        }
        public ItemPropertyDef OiwUom
        {
            get
            {
                if (_oiwUom == null)
                {
                    _oiwUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "OIW_UOM");

                }
                return _oiwUom;
            }
        }
        /// <summary>
        /// Last getter. Its code is UPDATE_SOURCE and it is unrelated to the rate inputs above it.
        /// </summary>
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("CALCULATOR", "UPDATE_SOURCE");
                }
                return _updateSource;
            }
        }
    }
}
