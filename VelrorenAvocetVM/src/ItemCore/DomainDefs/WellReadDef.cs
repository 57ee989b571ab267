/*
 * Resolves the definition of the "WELL_READ" item type and each of its named properties on first
 * use, then keeps each result for later reads. Every getter follows the same steps: if its backing
 * field is still null, it asks ItemTypeDefCache for the item definition or the property definition
 * under the "WELL_READ" code, stores the answer in that field, and returns the field. The fields
 * belong to one WellReadDef instance, so a new instance starts empty and does its own lookups. No
 * getter depends on another having run first, so they can be read in any order.
 */
using System;
using Velroren.AvocetVM.ItemCore.DomainDefs;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Instances hold no state beyond the cached definitions, and the class has no constructor
    /// logic, so creating one costs nothing until a getter is read. Holding on to one instance lets
    /// repeated reads skip the cache lookup after the first.
    /// </summary>
    public class WellReadDef
    {
        /// <summary>
        /// Stays null until Def is first read. Null doubles as "not loaded yet", so if the cache
        /// lookup itself returns null, nothing is remembered and the next read asks again.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each ItemPropertyDef field backs the property with the matching name and starts null.
        /// Fields and properties are listed alphabetically, so a new one should be added at its
        /// sorted place in both lists to keep them paired.
        /// </summary>
        private ItemPropertyDef _bhPress;
        private ItemPropertyDef _bhPress2;
        private ItemPropertyDef _bhTemp;
        private ItemPropertyDef _bhTemp2;
        /// <summary>
        /// The four casing pressure fields are separate entries, each resolved by its own getter.
        /// Reading one of them loads only that one.
        /// </summary>
        private ItemPropertyDef _casingPress1;
        private ItemPropertyDef _casingPress2;
        private ItemPropertyDef _casingPress3;
        private ItemPropertyDef _casingPress4;
        private ItemPropertyDef _casingTemp;
        /// <summary>
        /// The choke fields map to codes with an underscore before the digit ("CHOKE_1"), unlike
        /// the casing and bottom codes such as "CASING_PRESS1". Keep that difference in mind when
        /// adding similar fields.
        /// </summary>
        private ItemPropertyDef _choke1;
        private ItemPropertyDef _choke2;
        private ItemPropertyDef _comment;
        /// <summary>
        /// Identity and bookkeeping entries such as this one, ItemId, RowId, Version and the
        /// last-update pair are looked up like any measurement. The class treats every code alike.
        /// </summary>
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _dnCurrent;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _estGasVolRt;
        private ItemPropertyDef _estOilVolRt;
        private ItemPropertyDef _estWatVolRt;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _flowPress;
        private ItemPropertyDef _flowTemp;
        private ItemPropertyDef _flowTime;
        private ItemPropertyDef _fluidLevel;
        private ItemPropertyDef _fluidLvlOp;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        /// <summary>
        /// From here on the fields keep the same one-to-one pairing with a getter and a code
        /// string, so each rename has to change three places: the field, the property and the
        /// literal code.
        /// </summary>
        private ItemPropertyDef _period;
        private ItemPropertyDef _plungArrivals;
        private ItemPropertyDef _plungClTime;
        private ItemPropertyDef _plungCycles;
        private ItemPropertyDef _plungOpenTime;
        private ItemPropertyDef _plungTrips;
        private ItemPropertyDef _prodStatus;
        private ItemPropertyDef _pumpCumStarts;
        private ItemPropertyDef _pumpCumTime;
        private ItemPropertyDef _pumpCurrent;
        private ItemPropertyDef _pumpDepth;
        private ItemPropertyDef _pumpEfficiency;
        private ItemPropertyDef _pumpEngTemp;
        private ItemPropertyDef _pumpFrequency;
        private ItemPropertyDef _pumpInTemp;
        private ItemPropertyDef _pumpIntkPress;
        private ItemPropertyDef _pumpOilLevel;
        private ItemPropertyDef _pumpRpm;
        private ItemPropertyDef _pumpSpm;
        private ItemPropertyDef _pumpStarts;
        private ItemPropertyDef _pumpStatus;
        private ItemPropertyDef _pumpStroke;
        private ItemPropertyDef _pumpSubcTemp;
        private ItemPropertyDef _pumpTime;
        private ItemPropertyDef _pumpVolts;
        private ItemPropertyDef _resvSubcTemp;
        /// <summary>
        /// The row-related fields sit in alphabetical order between the pump group and the time
        /// fields, not next to the other identity entries.
        /// </summary>
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _tubingPress;
        private ItemPropertyDef _tubingTemp;
        private ItemPropertyDef _upCurrent;
        private ItemPropertyDef _valveStatus;
        private ItemPropertyDef _version;
        private ItemPropertyDef _wellSubcTemp;
        private ItemPropertyDef _whPress;
        /// <summary>
        /// Last field of the list. Any property added after WhTemp in sorted order needs its own
        /// field here, because the getters share no storage.
        /// </summary>
        private ItemPropertyDef _whTemp;

        /// <summary>
        /// Returns the item-level definition rather than a property definition, and it is resolved
        /// on its own. Reading any property getter does not fill this field, and reading this one
        /// does not fill any property field.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // The null test is the only thing guarding the lookup. Example: the first read
                // finds _def null, calls GetItemDef("WELL_READ") and keeps the result; a second
                // read finds it set and returns it without calling the cache.
                if (_def == null)
                {
                    // The type code is a literal repeated in every getter of the class. Changing
                    // the code means editing each call, or some getters will resolve against a
                    // different type.
                    _def = ItemTypeDefCache.GetItemDef("WELL_READ");
                }
                return _def;
            }
        }
        /// <summary>
        /// First property getter. Every property below has the same shape, and only the field and
        /// the code string change.
        /// </summary>
        public ItemPropertyDef BhPress
        {
            get
            {
                // If GetPropertyDef answers null for "BH_PRESS", the field stays null and each
                // later read repeats the lookup instead of returning a remembered miss.
                if (_bhPress == null)
                {
                    // The code string must match the property code known to ItemTypeDefCache
                    // exactly. The C# property name is not used in the lookup, so renaming BhPress
                    // alone changes nothing at run time.
                    _bhPress = ItemTypeDefCache.GetPropertyDef("WELL_READ", "BH_PRESS");
                }
                return _bhPress;
            }
        }
        public ItemPropertyDef BhPress2
        {
            get
            {
                if (_bhPress2 == null)
                {
                    // The suffix "2" is appended straight to the code with no underscore, and the
                    // same pattern is used for BH_TEMP2.
                    _bhPress2 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "BH_PRESS2");
                }
                return _bhPress2;
            }
        }
        public ItemPropertyDef BhTemp
        {
            get
            {
                if (_bhTemp == null)
                {
                    _bhTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "BH_TEMP");
                }
                return _bhTemp;
            }
        }
        public ItemPropertyDef BhTemp2
        {
            get
            {
                if (_bhTemp2 == null)
                {
                    _bhTemp2 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "BH_TEMP2");
                }
                return _bhTemp2;
            }
        }
        public ItemPropertyDef CasingPress1
        {
            get
            {
                if (_casingPress1 == null)
                {
                    // Casing codes carry the digit straight after PRESS ("CASING_PRESS1" through
                    // "CASING_PRESS4"). Each is a separate lookup with its own field.
                    _casingPress1 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CASING_PRESS1");
                }
                return _casingPress1;
            }
        }
        public ItemPropertyDef CasingPress2
        {
            get
            {
                if (_casingPress2 == null)
                {
                    _casingPress2 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CASING_PRESS2");
                }
                return _casingPress2;
            }
        }
        public ItemPropertyDef CasingPress3
        {
            get
            {
                if (_casingPress3 == null)
                {
                    _casingPress3 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CASING_PRESS3");
                }
                return _casingPress3;
            }
        }
        public ItemPropertyDef CasingPress4
        {
            get
            {
                if (_casingPress4 == null)
                {
                    _casingPress4 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CASING_PRESS4");
                }
                return _casingPress4;
            }
        }
        public ItemPropertyDef CasingTemp
        {
            get
            {
                if (_casingTemp == null)
                {
                    _casingTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CASING_TEMP");
                }
                return _casingTemp;
            }
        }
        /// <summary>
        /// Choke1 and Choke2 map to "CHOKE_1" and "CHOKE_2". The underscore in the code is absent
        /// from the property name.
        /// </summary>
        public ItemPropertyDef Choke1
        {
            get
            {
                if (_choke1 == null)
                {
                    // A copy of this block with the digit written without its underscore would
                    // look up a code different from the one used here.
                    _choke1 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CHOKE_1");
                }
                return _choke1;
            }
        }
        public ItemPropertyDef Choke2
        {
            get
            {
                if (_choke2 == null)
                {
                    _choke2 = ItemTypeDefCache.GetPropertyDef("WELL_READ", "CHOKE_2");
                }
                return _choke2;
            }
        }
        /// <summary>
        /// The property is named Comment and backed by _comment. It is the lookup for the "COMMENT"
        /// property code, not a place where comment text is held.
        /// </summary>
        public ItemPropertyDef Comment
        {
            get
            {
                if (_comment == null)
                {
                    _comment = ItemTypeDefCache.GetPropertyDef("WELL_READ", "COMMENT");
                }
                return _comment;
            }
        }
        /// <summary>
        /// Resolves the "DB_ID" code. The class only reaches the definition through the cache and
        /// never reads an item's value.
        /// </summary>
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("WELL_READ", "DB_ID");
                }
                return _dbId;
            }
        }
        public ItemPropertyDef DnCurrent
        {
            get
            {
                if (_dnCurrent == null)
                {
                    _dnCurrent = ItemTypeDefCache.GetPropertyDef("WELL_READ", "DN_CURRENT");
                }
                return _dnCurrent;
            }
        }
        /// <summary>
        /// The end and start time getters are resolved independently. Reading one does not load the
        /// other.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "END_DATETIME");
                }
                return _endDatetime;
            }
        }
        /// <summary>
        /// The three estimate getters differ only in the middle of the code: GAS, OIL and WAT.
        /// </summary>
        public ItemPropertyDef EstGasVolRt
        {
            get
            {
                if (_estGasVolRt == null)
                {
                    _estGasVolRt = ItemTypeDefCache.GetPropertyDef("WELL_READ", "EST_GAS_VOL_RT");
                }
                return _estGasVolRt;
            }
        }
        public ItemPropertyDef EstOilVolRt
        {
            get
            {
                if (_estOilVolRt == null)
                {
                    _estOilVolRt = ItemTypeDefCache.GetPropertyDef("WELL_READ", "EST_OIL_VOL_RT");
                }
                return _estOilVolRt;
            }
        }
        public ItemPropertyDef EstWatVolRt
        {
            get
            {
                if (_estWatVolRt == null)
                {
                    _estWatVolRt = ItemTypeDefCache.GetPropertyDef("WELL_READ", "EST_WAT_VOL_RT");
                }
                return _estWatVolRt;
            }
        }
        /// <summary>
        /// EventType resolves "EVENT_TYPE". Its behaviour is the same as every other getter, with
        /// one lookup while the field is null.
        /// </summary>
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("WELL_READ", "EVENT_TYPE");
                }
                return _eventType;
            }
        }
        public ItemPropertyDef FlowPress
        {
            get
            {
                if (_flowPress == null)
                {
                    _flowPress = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLOW_PRESS");
                }
                return _flowPress;
            }
        }
        public ItemPropertyDef FlowTemp
        {
            get
            {
                if (_flowTemp == null)
                {
                    _flowTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLOW_TEMP");
                }
                return _flowTemp;
            }
        }
        public ItemPropertyDef FlowTime
        {
            get
            {
                if (_flowTime == null)
                {
                    _flowTime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLOW_TIME");
                }
                return _flowTime;
            }
        }
        public ItemPropertyDef FluidLevel
        {
            get
            {
                if (_fluidLevel == null)
                {
                    _fluidLevel = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLUID_LEVEL");
                }
                return _fluidLevel;
            }
        }
        /// <summary>
        /// The abbreviated name FluidLvlOp matches the abbreviated code "FLUID_LVL_OP", separate
        /// from the "FLUID_LEVEL" code used by FluidLevel.
        /// </summary>
        public ItemPropertyDef FluidLvlOp
        {
            get
            {
                if (_fluidLvlOp == null)
                {
                    _fluidLvlOp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "FLUID_LVL_OP");
                }
                return _fluidLvlOp;
            }
        }
        /// <summary>
        /// Resolves "ITEM_ID". It is a property definition of WELL_READ, not the item definition
        /// returned by Def.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("WELL_READ", "ITEM_ID");
                }
                return _itemId;
            }
        }
        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("WELL_READ", "LAST_UPDT_DATE");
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("WELL_READ", "LAST_UPDT_USER");
                }
                return _lastUpdtUser;
            }
        }
        /// <summary>
        /// Period maps to the single-word code "PERIOD".
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PERIOD");
                }
                return _period;
            }
        }
        /// <summary>
        /// The five plunger getters map to codes beginning with "PLUNG_". CL_TIME and OPEN_TIME are
        /// two separate entries.
        /// </summary>
        public ItemPropertyDef PlungArrivals
        {
            get
            {
                if (_plungArrivals == null)
                {
                    _plungArrivals = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PLUNG_ARRIVALS");
                }
                return _plungArrivals;
            }
        }
        public ItemPropertyDef PlungClTime
        {
            get
            {
                if (_plungClTime == null)
                {
                    _plungClTime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PLUNG_CL_TIME");
                }
                return _plungClTime;
            }
        }
        public ItemPropertyDef PlungCycles
        {
            get
            {
                if (_plungCycles == null)
                {
                    _plungCycles = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PLUNG_CYCLES");
                }
                return _plungCycles;
            }
        }
        public ItemPropertyDef PlungOpenTime
        {
            get
            {
                if (_plungOpenTime == null)
                {
                    _plungOpenTime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PLUNG_OPEN_TIME");
                }
                return _plungOpenTime;
            }
        }
        public ItemPropertyDef PlungTrips
        {
            get
            {
                if (_plungTrips == null)
                {
                    _plungTrips = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PLUNG_TRIPS");
                }
                return _plungTrips;
            }
        }
        /// <summary>
        /// Status-like properties (ProdStatus, PumpStatus, RowStatus, ValveStatus) are separate
        /// lookups that share no field.
        /// </summary>
        public ItemPropertyDef ProdStatus
        {
            get
            {
                if (_prodStatus == null)
                {
                    _prodStatus = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PROD_STATUS");
                }
                return _prodStatus;
            }
        }
        /// <summary>
        /// The pump getters from here to PumpVolts all map to codes beginning with "PUMP_". Some
        /// codes are abbreviated the same way as their property names, such as "PUMP_INTK_PRESS"
        /// and "PUMP_SUBC_TEMP".
        /// </summary>
        public ItemPropertyDef PumpCumStarts
        {
            get
            {
                if (_pumpCumStarts == null)
                {
                    _pumpCumStarts = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_CUM_STARTS");
                }
                return _pumpCumStarts;
            }
        }
        public ItemPropertyDef PumpCumTime
        {
            get
            {
                if (_pumpCumTime == null)
                {
                    _pumpCumTime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_CUM_TIME");
                }
                return _pumpCumTime;
            }
        }
        public ItemPropertyDef PumpCurrent
        {
            get
            {
                if (_pumpCurrent == null)
                {
                    _pumpCurrent = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_CURRENT");
                }
                return _pumpCurrent;
            }
        }
        public ItemPropertyDef PumpDepth
        {
            get
            {
                if (_pumpDepth == null)
                {
                    _pumpDepth = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_DEPTH");
                }
                return _pumpDepth;
            }
        }
        public ItemPropertyDef PumpEfficiency
        {
            get
            {
                if (_pumpEfficiency == null)
                {
                    _pumpEfficiency = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_EFFICIENCY");
                }
                return _pumpEfficiency;
            }
        }
        public ItemPropertyDef PumpEngTemp
        {
            get
            {
                if (_pumpEngTemp == null)
                {
                    _pumpEngTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_ENG_TEMP");
                }
                return _pumpEngTemp;
            }
        }
        public ItemPropertyDef PumpFrequency
        {
            get
            {
                if (_pumpFrequency == null)
                {
                    _pumpFrequency = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_FREQUENCY");
                }
                return _pumpFrequency;
            }
        }
        public ItemPropertyDef PumpInTemp
        {
            get
            {
                if (_pumpInTemp == null)
                {
                    _pumpInTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_IN_TEMP");
                }
                return _pumpInTemp;
            }
        }
        public ItemPropertyDef PumpIntkPress
        {
            get
            {
                if (_pumpIntkPress == null)
                {
                    _pumpIntkPress = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_INTK_PRESS");
                }
                return _pumpIntkPress;
            }
        }
        public ItemPropertyDef PumpOilLevel
        {
            get
            {
                if (_pumpOilLevel == null)
                {
                    _pumpOilLevel = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_OIL_LEVEL");
                }
                return _pumpOilLevel;
            }
        }
        public ItemPropertyDef PumpRpm
        {
            get
            {
                if (_pumpRpm == null)
                {
                    _pumpRpm = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_RPM");
                }
                return _pumpRpm;
            }
        }
        public ItemPropertyDef PumpSpm
        {
            get
            {
                if (_pumpSpm == null)
                {
                    _pumpSpm = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_SPM");
                }
                return _pumpSpm;
            }
        }
        public ItemPropertyDef PumpStarts
        {
            get
            {
                if (_pumpStarts == null)
                {
                    _pumpStarts = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_STARTS");
                }
                return _pumpStarts;
            }
        }
        /// <summary>
        /// Resolves "PUMP_STATUS", kept in sorted order between PumpStarts and PumpStroke.
        /// </summary>
        public ItemPropertyDef PumpStatus
        {
            get
            {
                if (_pumpStatus == null)
                {
                    _pumpStatus = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_STATUS");
                }
                return _pumpStatus;
            }
        }
        public ItemPropertyDef PumpStroke
        {
            get
            {
                if (_pumpStroke == null)
                {
                    _pumpStroke = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_STROKE");
                }
                return _pumpStroke;
            }
        }
        public ItemPropertyDef PumpSubcTemp
        {
            get
            {
                if (_pumpSubcTemp == null)
                {
                    _pumpSubcTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_SUBC_TEMP");
                }
                return _pumpSubcTemp;
            }
        }
        public ItemPropertyDef PumpTime
        {
            get
            {
                if (_pumpTime == null)
                {
                    _pumpTime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_TIME");
                }
                return _pumpTime;
            }
        }
        public ItemPropertyDef PumpVolts
        {
            get
            {
                if (_pumpVolts == null)
                {
                    _pumpVolts = ItemTypeDefCache.GetPropertyDef("WELL_READ", "PUMP_VOLTS");
                }
                return _pumpVolts;
            }
        }
        public ItemPropertyDef ResvSubcTemp
        {
            get
            {
                if (_resvSubcTemp == null)
                {
                    _resvSubcTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "RESV_SUBC_TEMP");
                }
                return _resvSubcTemp;
            }
        }
        /// <summary>
        /// RowId and RowStatus resolve "ROW_ID" and "ROW_STATUS" the same way as the measurement
        /// properties.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("WELL_READ", "ROW_ID");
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
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("WELL_READ", "ROW_STATUS");
                }
                return _rowStatus;
            }
        }
        /// <summary>
        /// StartDatetime pairs with EndDatetime, but each one caches only its own definition.
        /// </summary>
        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("WELL_READ", "START_DATETIME");
                }
                return _startDatetime;
            }
        }
        public ItemPropertyDef TubingPress
        {
            get
            {
                if (_tubingPress == null)
                {
                    _tubingPress = ItemTypeDefCache.GetPropertyDef("WELL_READ", "TUBING_PRESS");
                }
                return _tubingPress;
            }
        }
        public ItemPropertyDef TubingTemp
        {
            get
            {
                if (_tubingTemp == null)
                {
                    _tubingTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "TUBING_TEMP");
                }
                return _tubingTemp;
            }
        }
        public ItemPropertyDef UpCurrent
        {
            get
            {
                if (_upCurrent == null)
                {
                    _upCurrent = ItemTypeDefCache.GetPropertyDef("WELL_READ", "UP_CURRENT");
                }
                return _upCurrent;
            }
        }
        public ItemPropertyDef ValveStatus
        {
            get
            {
                if (_valveStatus == null)
                {
                    _valveStatus = ItemTypeDefCache.GetPropertyDef("WELL_READ", "VALVE_STATUS");
                }
                return _valveStatus;
            }
        }
        /// <summary>
        /// The property Version resolves the "VERSION" property code of WELL_READ. It says nothing
        /// about this class.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("WELL_READ", "VERSION");
                }
                return _version;
            }
        }
        /// <summary>
        /// The three SUBC_TEMP codes (WELL, PUMP, RESV) are distinct entries, each with its own
        /// field and lookup.
        /// </summary>
        public ItemPropertyDef WellSubcTemp
        {
            get
            {
                if (_wellSubcTemp == null)
                {
                    _wellSubcTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "WELL_SUBC_TEMP");
                }
                return _wellSubcTemp;
            }
        }
        /// <summary>
        /// WhPress and WhTemp resolve "WH_PRESS" and "WH_TEMP" and are the last getters in the
        /// sorted order.
        /// </summary>
        public ItemPropertyDef WhPress
        {
            get
            {
                if (_whPress == null)
                {
                    _whPress = ItemTypeDefCache.GetPropertyDef("WELL_READ", "WH_PRESS");
                }
                return _whPress;
            }
        }
        public ItemPropertyDef WhTemp
        {
            get
            {
                if (_whTemp == null)
                {
                    // Last lookup of the class. Like every other getter, once it stores a
                    // definition that is not null, later reads on this instance return the stored
                    // reference without contacting ItemTypeDefCache.
                    _whTemp = ItemTypeDefCache.GetPropertyDef("WELL_READ", "WH_TEMP");
                }
                return _whTemp;
            }
        }
	}
}
