/*
 * Gives code typed access to the item definition of the "CALCULATOR_DET" item type and to the
 * definitions of its named properties, each fetched from ItemTypeDefCache. Every getter checks its
 * own private field first. It calls the cache only while that field is still null and stores
 * whatever comes back, so later reads reuse the stored object. The getters share no state and need
 * no call order: reading SrcMaxVal, for example, neither needs Def nor loads it.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    using System;


    /// <summary>
    /// Holds one lazily filled field per definition. Because these are instance fields, a new
    /// CalculatorDetDef starts empty and repeats each lookup on its first read. A single kept
    /// instance looks each definition up once, as long as the lookup returns a non-null result.
    /// </summary>
    public class CalculatorDetDef
    {
        /// <summary>
        /// Stays null until Def is first read, and it is the only field in this class filled
        /// through GetItemDef rather than GetPropertyDef.
        /// </summary>
        private ItemDef _def;

        public ItemDef Def
        {
            get
            {
                // This null test is the only cache check. If GetItemDef returns null, the field
                // stays null and every later read of Def calls the cache again, because a null
                // result is not remembered.
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("CALCULATOR_DET");
                }

                return _def;
            }
        }

        private ItemPropertyDef _calcId;

        /// <summary>
        /// Trace of two reads. The first read finds _calcId null, calls
        /// GetPropertyDef("CALCULATOR_DET", "CALC_ID") and stores the result. The second read finds
        /// the field set and returns the same reference without a lookup.
        /// </summary>
        public ItemPropertyDef CalcId
        {
            get
            {
                if (_calcId == null)
                {
                    // Every getter passes the item type as its own "CALCULATOR_DET" literal, so
                    // changing that name means editing Def and each property getter alike.
                    _calcId = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "CALC_ID");
                }

                return _calcId;
            }
        }

        private ItemPropertyDef _createSource;

        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "CREATE_SOURCE");
                }

                return _createSource;
            }
        }

        private ItemPropertyDef _dbId;

        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "DB_ID");
                }

                return _dbId;
            }
        }

        private ItemPropertyDef _endDatetime;

        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "END_DATETIME");
                }

                return _endDatetime;
            }
        }

        private ItemPropertyDef _eventType;

        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "EVENT_TYPE");
                }

                return _eventType;
            }
        }

        private ItemPropertyDef _itemId;

        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "ITEM_ID");
                }

                return _itemId;
            }
        }

        private ItemPropertyDef _lastUpdtDate;

        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    // The C# name and the key differ in form, LastUpdtDate against
                    // "LAST_UPDT_DATE". Only the key string reaches the cache, so renaming the
                    // property leaves the lookup unchanged, while editing the key changes which
                    // definition comes back.
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "LAST_UPDT_DATE");
                }

                return _lastUpdtDate;
            }
        }

        private ItemPropertyDef _lastUpdtUser;

        public ItemPropertyDef LastUpdtUser
        {
            get
            {
                if (_lastUpdtUser == null)
                {
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "LAST_UPDT_USER");
                }

                return _lastUpdtUser;
            }
        }

        private ItemPropertyDef _period;

        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "PERIOD");
                }

                return _period;
            }
        }

        private ItemPropertyDef _rowId;

        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "ROW_ID");
                }

                return _rowId;
            }
        }

        private ItemPropertyDef _rowStatus;

        public ItemPropertyDef RowStatus
        {
            get
            {
                if (_rowStatus == null)
                {
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "ROW_STATUS");
                }

                return _rowStatus;
            }
        }

        private ItemPropertyDef _srcMaxDate;

        /// <summary>
        /// SrcMaxDate, SrcMaxVal, SrcMinDate and SrcMinVal each ask for a separate key. Reading one
        /// of them leaves the other three fields null until they are read themselves.
        /// </summary>
        public ItemPropertyDef SrcMaxDate
        {
            get
            {
                if (_srcMaxDate == null)
                {
                    _srcMaxDate = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_MAX_DATE");
                }

                return _srcMaxDate;
            }
        }

        private ItemPropertyDef _srcMaxVal;

        public ItemPropertyDef SrcMaxVal
        {
            get
            {
                if (_srcMaxVal == null)
                {
                    _srcMaxVal = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_MAX_VAL");
                }

                return _srcMaxVal;
            }
        }

        private ItemPropertyDef _srcMinDate;

        public ItemPropertyDef SrcMinDate
        {
            get
            {
                if (_srcMinDate == null)
                {
                    _srcMinDate = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_MIN_DATE");
                }

                return _srcMinDate;
            }
        }

        private ItemPropertyDef _srcMinVal;

        public ItemPropertyDef SrcMinVal
        {
            get
            {
                if (_srcMinVal == null)
                {
                    _srcMinVal = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_MIN_VAL");
                }

                return _srcMinVal;
            }
        }

        private ItemPropertyDef _srcProp;

        public ItemPropertyDef SrcProp
        {
            get
            {
                if (_srcProp == null)
                {
                    _srcProp = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_PROP");
                }

                return _srcProp;
            }
        }

        private ItemPropertyDef _srcType;

        public ItemPropertyDef SrcType
        {
            get
            {
                if (_srcType == null)
                {
                    _srcType = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_TYPE");
                }

                return _srcType;
            }
        }

        private ItemPropertyDef _srcUom;

        public ItemPropertyDef SrcUom
        {
            get
            {
                if (_srcUom == null)
                {
                    _srcUom = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_UOM");
                }

                return _srcUom;
            }
        }

        private ItemPropertyDef _srcVar;

        public ItemPropertyDef SrcVar
        {
            get
            {
                if (_srcVar == null)
                {
                    _srcVar = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "SRC_VAR");
                }

                return _srcVar;
            }
        }

        private ItemPropertyDef _startDatetime;

        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "START_DATETIME");
                }

                return _startDatetime;
            }
        }

        private ItemPropertyDef _uniqueId;

        public ItemPropertyDef UniqueId
        {
            get
            {
                if (_uniqueId == null)
                {
                    // CompAnalysisDef has no UniqueId getter, so this key is requested only under
                    // "CALCULATOR_DET".
                    _uniqueId = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "UNIQUE_ID");
                }

                return _uniqueId;
            }
        }

        private ItemPropertyDef _updateSource;

        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "UPDATE_SOURCE");
                }

                return _updateSource;
            }
        }

        private ItemPropertyDef _version;

        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    // GetPropertyDef's return value, including null, is stored and passed straight
                    // to the caller. A caller that may meet an unknown key has to check the result
                    // itself.
                    _version = ItemTypeDefCache.GetPropertyDef("CALCULATOR_DET", "VERSION");
                }

                return _version;
            }
        }
    }
}
