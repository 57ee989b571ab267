/*
 * Gives read-only, per-instance access to the item definition that ItemTypeDefCache holds under
 * "COMP_READ" and to 34 of that type's property definitions. Every getter follows one pattern.
 * When its backing field is null, it calls the cache with "COMP_READ" and its own property key,
 * stores the answer and returns the field. Once a non-null value has come back, each definition is
 * fetched at most once per instance. The getters share no state and need no call order, so Def and
 * the property getters can be read in any sequence.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// There is no constructor logic, so a new instance starts with every field null. The first
    /// read of each property on every fresh instance reaches the cache, and callers that want the
    /// lookups reused must keep the instance.
    /// </summary>
    public class CompReadDef
    {
        /// <summary>
        /// Cached item definition for the "COMP_READ" type. It stays null until Def is first read,
        /// and it is still null after that if the cache answered null.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each field from here down backs the property of matching name and is written only by
        /// that property's getter. None is ever reset, so if the cache later gives a different
        /// answer for the same keys, an instance that already stored one does not pick it up.
        /// </summary>
        private ItemPropertyDef _cumRunTime;
        private ItemPropertyDef _createSource;
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _discPress;
        private ItemPropertyDef _discTemp;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _fuelVol;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _lastService;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        private ItemPropertyDef _oilPress;
        private ItemPropertyDef _oilTemp;
        private ItemPropertyDef _period;
        private ItemPropertyDef _resetRunTime;
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _rpm;
        private ItemPropertyDef _runTime;
        private ItemPropertyDef _sealPress;
        private ItemPropertyDef _serviceDur;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _stg2Press;
        private ItemPropertyDef _stg2Temp;
        private ItemPropertyDef _stg3Press;
        private ItemPropertyDef _stg3Temp;
        private ItemPropertyDef _stg4Press;
        private ItemPropertyDef _stg4Temp;
        private ItemPropertyDef _suctPress;
        private ItemPropertyDef _suctTemp;
        private ItemPropertyDef _updateSource;
        private ItemPropertyDef _version;
        private ItemPropertyDef _waterTemp;

        /// <summary>
        /// Reads the type-level definition rather than a property one. The property getters below
        /// pass "COMP_READ" themselves instead of going through Def, so reading any property never
        /// loads _def.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // The null test is the only guard. A null answer from the cache is not remembered,
                // so each read repeats the lookup until a non-null definition is returned.
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("COMP_READ");
                }

                return _def;
            }
        }

        /// <summary>
        /// This getter shows the shared pattern. The first read finds _cumRunTime null, calls
        /// GetPropertyDef("COMP_READ", "CUM_RUN_TIME") and keeps the result; a second read on the
        /// same instance returns that same reference without calling the cache.
        /// </summary>
        public ItemPropertyDef CumRunTime
        {
            get
            {
                if (_cumRunTime == null)
                {
                    // Both keys are string literals. The type key has to equal the one Def uses
                    // for the two to describe the same item type, and the property key has to be
                    // the name the cache knows this property by.
                    _cumRunTime = ItemTypeDefCache.GetPropertyDef("COMP_READ", "CUM_RUN_TIME");
                }

                return _cumRunTime;
            }
        }

        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("COMP_READ", "CREATE_SOURCE");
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
                    _dbId = ItemTypeDefCache.GetPropertyDef("COMP_READ", "DB_ID");
                }

                return _dbId;
            }
        }

        public ItemPropertyDef DiscPress
        {
            get
            {
                if (_discPress == null)
                {
                    _discPress = ItemTypeDefCache.GetPropertyDef("COMP_READ", "DISC_PRESS");
                }

                return _discPress;
            }
        }

        public ItemPropertyDef DiscTemp
        {
            get
            {
                if (_discTemp == null)
                {
                    _discTemp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "DISC_TEMP");
                }

                return _discTemp;
            }
        }

        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("COMP_READ", "END_DATETIME");
                }

                return _endDatetime;
            }
        }

        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("COMP_READ", "EVENT_TYPE");
                }

                return _eventType;
            }
        }

        public ItemPropertyDef FuelVol
        {
            get
            {
                if (_fuelVol == null)
                {
                    _fuelVol = ItemTypeDefCache.GetPropertyDef("COMP_READ", "FUEL_VOL");
                }

                return _fuelVol;
            }
        }

        /// <summary>
        /// Returns the definition for the "ITEM_ID" property of "COMP_READ". RowId and DbId each
        /// have their own key and field, so the three are cached independently.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("COMP_READ", "ITEM_ID");
                }

                return _itemId;
            }
        }

        public ItemPropertyDef LastService
        {
            get
            {
                if (_lastService == null)
                {
                    _lastService = ItemTypeDefCache.GetPropertyDef("COMP_READ", "LAST_SERVICE");
                }

                return _lastService;
            }
        }

        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("COMP_READ", "LAST_UPDT_DATE");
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("COMP_READ", "LAST_UPDT_USER");
                }

                return _lastUpdtUser;
            }
        }

        public ItemPropertyDef OilPress
        {
            get
            {
                if (_oilPress == null)
                {
                    _oilPress = ItemTypeDefCache.GetPropertyDef("COMP_READ", "OIL_PRESS");
                }

                return _oilPress;
            }
        }

        public ItemPropertyDef OilTemp
        {
            get
            {
                if (_oilTemp == null)
                {
                    _oilTemp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "OIL_TEMP");
                }

                return _oilTemp;
            }
        }

        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("COMP_READ", "PERIOD");
                }

                return _period;
            }
        }

        /// <summary>
        /// ResetRunTime, RunTime and CumRunTime map to three distinct keys and three fields. If
        /// they shared a field, all three would return whichever definition was fetched first.
        /// </summary>
        public ItemPropertyDef ResetRunTime
        {
            get
            {
                if (_resetRunTime == null)
                {
                    _resetRunTime = ItemTypeDefCache.GetPropertyDef("COMP_READ", "RESET_RUN_TIME");
                }

                return _resetRunTime;
            }
        }

        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("COMP_READ", "ROW_ID");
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
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("COMP_READ", "ROW_STATUS");
                }

                return _rowStatus;
            }
        }

        /// <summary>
        /// The property key is "RPM" exactly as written. Rpm is only the C# spelling, so renaming
        /// the property leaves the lookup unchanged, while changing the string changes which
        /// definition comes back.
        /// </summary>
        public ItemPropertyDef Rpm
        {
            get
            {
                if (_rpm == null)
                {
                    _rpm = ItemTypeDefCache.GetPropertyDef("COMP_READ", "RPM");
                }

                return _rpm;
            }
        }

        public ItemPropertyDef RunTime
        {
            get
            {
                if (_runTime == null)
                {
                    _runTime = ItemTypeDefCache.GetPropertyDef("COMP_READ", "RUN_TIME");
                }

                return _runTime;
            }
        }

        public ItemPropertyDef SealPress
        {
            get
            {
                if (_sealPress == null)
                {
                    _sealPress = ItemTypeDefCache.GetPropertyDef("COMP_READ", "SEAL_PRESS");
                }

                return _sealPress;
            }
        }

        public ItemPropertyDef ServiceDur
        {
            get
            {
                if (_serviceDur == null)
                {
                    _serviceDur = ItemTypeDefCache.GetPropertyDef("COMP_READ", "SERVICE_DUR");
                }

                return _serviceDur;
            }
        }

        /// <summary>
        /// StartDatetime and EndDatetime are fetched independently; reading one does not fill the
        /// other's field.
        /// </summary>
        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("COMP_READ", "START_DATETIME");
                }

                return _startDatetime;
            }
        }

        /// <summary>
        /// The stage getters from Stg2Press to Stg4Temp differ only in the digit and the PRESS/TEMP
        /// suffix of the key. When copying one to add another stage, change the field in the null
        /// test, the assignment and the return together, or the new property would read or fill
        /// another stage's cached definition.
        /// </summary>
        public ItemPropertyDef Stg2Press
        {
            get
            {
                if (_stg2Press == null)
                {
                    _stg2Press = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG2_PRESS");
                }

                return _stg2Press;
            }
        }

        public ItemPropertyDef Stg2Temp
        {
            get
            {
                if (_stg2Temp == null)
                {
                    _stg2Temp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG2_TEMP");
                }

                return _stg2Temp;
            }
        }

        public ItemPropertyDef Stg3Press
        {
            get
            {
                if (_stg3Press == null)
                {
                    _stg3Press = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG3_PRESS");
                }

                return _stg3Press;
            }
        }

        public ItemPropertyDef Stg3Temp
        {
            get
            {
                if (_stg3Temp == null)
                {
                    _stg3Temp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG3_TEMP");
                }

                return _stg3Temp;
            }
        }

        public ItemPropertyDef Stg4Press
        {
            get
            {
                if (_stg4Press == null)
                {
                    _stg4Press = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG4_PRESS");
                }

                return _stg4Press;
            }
        }

        public ItemPropertyDef Stg4Temp
        {
            get
            {
                if (_stg4Temp == null)
                {
                    _stg4Temp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "STG4_TEMP");
                }

                return _stg4Temp;
            }
        }

        public ItemPropertyDef SuctPress
        {
            get
            {
                if (_suctPress == null)
                {
                    _suctPress = ItemTypeDefCache.GetPropertyDef("COMP_READ", "SUCT_PRESS");
                }

                return _suctPress;
            }
        }

        public ItemPropertyDef SuctTemp
        {
            get
            {
                if (_suctTemp == null)
                {
                    _suctTemp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "SUCT_TEMP");
                }

                return _suctTemp;
            }
        }

        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("COMP_READ", "UPDATE_SOURCE");
                }

                return _updateSource;
            }
        }

        /// <summary>
        /// In expressions such as static member calls, the simple name Version binds to this
        /// property inside this class, so code added here that calls a static member of
        /// System.Version must write the namespace out.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("COMP_READ", "VERSION");
                }

                return _version;
            }
        }

        /// <summary>
        /// Like every getter here, WaterTemp has no setter, so a caller cannot swap in a different
        /// definition and the field is written only here.
        /// </summary>
        public ItemPropertyDef WaterTemp
        {
            get
            {
                if (_waterTemp == null)
                {
                    _waterTemp = ItemTypeDefCache.GetPropertyDef("COMP_READ", "WATER_TEMP");
                }

                return _waterTemp;
            }
        }    
    }
}
