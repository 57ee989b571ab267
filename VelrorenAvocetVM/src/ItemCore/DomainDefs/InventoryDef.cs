/*
 * Gives read-only, lazily fetched access to the item definition of the INVENTORY item type and to
 * a fixed set of its property definitions. Every getter follows the same path. It checks its
 * private backing field, and only when that field is null does it ask ItemTypeDefCache for the
 * definition, keyed by ItemTypeId.INVENTORY and, for properties, by the matching
 * ItemInventoryPropertyId. It then stores the result and returns it. The backing fields are the
 * only state, and each instance holds its own, so a new InventoryDef queries the cache again on
 * first access. No getter reads another, so the properties can be read in any order.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// There is no constructor and no setter, so the default null in every field is what triggers
    /// the first lookup, and a getter's result can only be replaced by creating a new instance.
    /// </summary>
    public class InventoryDef
    { 
        /// <summary>
        /// Holds the item-level definition, which is fetched with GetItemDef; all the fields after
        /// it hold property definitions fetched with GetPropertyDef.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each field below caches one ItemPropertyDef and is written only inside its own getter,
        /// so null means either never read or the cache returned null last time.
        /// </summary>
        private ItemPropertyDef _bswVolFrac;
        private ItemPropertyDef _bswMassFrac;
        private ItemPropertyDef _calcGasVol;
        private ItemPropertyDef _calcOilVol;
        private ItemPropertyDef _calcSandVol;
        private ItemPropertyDef _calcWaterVol;
        private ItemPropertyDef _createSource;        
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _eventGroupId;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _flGasVolDiff;
        private ItemPropertyDef _flLiqVolDiff;
        private ItemPropertyDef _flOilVolDiff;
        private ItemPropertyDef _flwGasVol;
        private ItemPropertyDef _flwLiqDens;
        private ItemPropertyDef _flwLiqVol;
        private ItemPropertyDef _flwOilDens;
        private ItemPropertyDef _flwWatDens;
        private ItemPropertyDef _flwWetOilVol;
        private ItemPropertyDef _frWatVolDiff;
        private ItemPropertyDef _freeWatVol;
        private ItemPropertyDef _fwLvl;
        private ItemPropertyDef _fwLvlFrac;
        private ItemPropertyDef _fwLvlFracDiv;
        private ItemPropertyDef _fwLvlFt;
        private ItemPropertyDef _fwLvlIn;
        private ItemPropertyDef _fwLvlPct;
        private ItemPropertyDef _gasVol;
        private ItemPropertyDef _gasVolDiff;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        private ItemPropertyDef _level;
        private ItemPropertyDef _levelFrac;
        private ItemPropertyDef _levelFracDiv;
        private ItemPropertyDef _levelFt;
        private ItemPropertyDef _levelIn;
        private ItemPropertyDef _levelPct;
        private ItemPropertyDef _levelPh;
        private ItemPropertyDef _levelSld;
        private ItemPropertyDef _liqDens;
        private ItemPropertyDef _liqVol;
        private ItemPropertyDef _liqVolDiff;
        /// <summary>
        /// Field names do not always match property names: _obsTemp backs ObservedTemperature and
        /// _ambTemp backs AmbientTemperature.
        /// </summary>
        private ItemPropertyDef _obsTemp;
        private ItemPropertyDef _oilDens;
        private ItemPropertyDef _oilMass;
        private ItemPropertyDef _oilVol;
        private ItemPropertyDef _oilVolDiff;
        private ItemPropertyDef _ovrdGasVol;
        private ItemPropertyDef _ovrdLiqVol;
        private ItemPropertyDef _ovrdOilVol;
        private ItemPropertyDef _ovrdWaterVol;
        private ItemPropertyDef _period;
        private ItemPropertyDef _pressure;
        private ItemPropertyDef _pressCorrFact;
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _temperature;
        private ItemPropertyDef _ambTemp;
        private ItemPropertyDef _tempCorrFact;
        /// <summary>
        /// _roofCorrVol backs RoofCorrectionVolume and _shellCorrFactor backs
        /// ShellCorrectionFactor, whose id is spelled SHELL_CORR_F.
        /// </summary>
        private ItemPropertyDef _roofCorrVol;
        private ItemPropertyDef _shellCorrFactor;
        private ItemPropertyDef _updateSource;
        private ItemPropertyDef _version;        
        private ItemPropertyDef _waterMass;
        private ItemPropertyDef _watInOilVol;
        private ItemPropertyDef _watVolDiff;
        private ItemPropertyDef _waterDens;
        private ItemPropertyDef _waterVol;
        private ItemPropertyDef _sandVol;
        private ItemPropertyDef _wetOilVol;

        /// <summary>
        /// Returns the INVENTORY item definition, cached in _def after the first non-null lookup.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // If GetItemDef returns null, the field stays null and the next read calls the
                // cache again, so a missing definition is retried on every read rather than
                // remembered.
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef(ItemTypeId.INVENTORY);
                }
                // Returns the stored reference, so every reader of this instance gets the same
                // object once the field is set.
                return _def;
            }
        }

        /// <summary>
        /// Same lazy pattern as Def, but through GetPropertyDef with the BSW_VOL_FRAC id.
        /// </summary>
        public ItemPropertyDef BswVolFrac
        {
            get
            {
                // The type key is ItemTypeId.INVENTORY in every getter and only the property id
                // varies, so when copying a getter both the field and the id must be changed
                // together, or two properties end up sharing one definition.
                if (_bswVolFrac == null)
                {
                    _bswVolFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.BSW_VOL_FRAC);
                }
                return _bswVolFrac;
            }
        }

        /// <summary>
        /// Kept in its own field; reading BswVolFrac does not fill this one, even though both names
        /// share the Bsw prefix.
        /// </summary>
        public ItemPropertyDef BswMassFrac
        {
            get
            {
                if (_bswMassFrac == null)
                {
                    _bswMassFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.BSW_MASS_FRAC);
                }
                return _bswMassFrac;
            }
        }
        
        /// <summary>
        /// CalcGasVol, CalcOilVol, CalcSandVol and CalcWaterVol form a set of four getters keyed by
        /// CALC_ ids, and each caches independently of the others.
        /// </summary>
        public ItemPropertyDef CalcGasVol
        {
            get
            {
                if (_calcGasVol == null)
                {
                    _calcGasVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.CALC_GAS_VOL);
                }
                return _calcGasVol;
            }
        }

        public ItemPropertyDef CalcOilVol
        {
            get
            {
                // Once the result is non-null it is fetched once per instance, and later reads
                // return the field without touching ItemTypeDefCache.
                if (_calcOilVol == null)
                {
                    _calcOilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.CALC_OIL_VOL);
                }
                return _calcOilVol;
            }
        }

        public ItemPropertyDef CalcSandVol
        {
            get
            {
                if (_calcSandVol == null)
                {
                    _calcSandVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.CALC_SAND_VOL);
                }
                return _calcSandVol;
            }
        }

        /// <summary>
        /// CALC_WATER_VOL is a separate id from OVRD_WATER_VOL and WATER_VOL, so CalcWaterVol,
        /// OvrdWaterVol and WaterVol return separate definitions.
        /// </summary>
        public ItemPropertyDef CalcWaterVol
        {
            get
            {
                if (_calcWaterVol == null)
                {
                    _calcWaterVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.CALC_WATER_VOL);
                }
                return _calcWaterVol;
            }
        }

        /// <summary>
        /// CreateSource and UpdateSource use distinct ids and fill distinct fields, so reading one
        /// never populates the other.
        /// </summary>
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.CREATE_SOURCE);
                }
                return _createSource;
            }
        }

        /// <summary>
        /// DbId, RowId, ItemId and EventGroupId each map to their own id; none of them is derived
        /// from another getter.
        /// </summary>
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.DB_ID);
                }
                return _dbId;
            }
        }

        /// <summary>
        /// EndDatetime and StartDatetime are fetched independently; nothing here checks or orders
        /// the two.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.END_DATETIME);
                }
                return _endDatetime;
            }
        }

        /// <summary>
        /// EVENT_GROUP_ID and EVENT_TYPE are looked up separately, so EventGroupId and EventType
        /// can be read in either order.
        /// </summary>
        public ItemPropertyDef EventGroupId
        {
            get
            {
                if (_eventGroupId == null)
                {
                    _eventGroupId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.EVENT_GROUP_ID);
                }
                return _eventGroupId;
            }
        }

        /// <summary>
        /// EventType returns an ItemPropertyDef like the other getters, not a value of the event
        /// type itself.
        /// </summary>
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.EVENT_TYPE);
                }
                return _eventType;
            }
        }

        /// <summary>
        /// The three Fl getters that end in Diff use FL_GAS_VOL_DIFF, FL_LIQ_VOL_DIFF and
        /// FL_OIL_VOL_DIFF; FrWatVolDiff further down is a separate id.
        /// </summary>
        public ItemPropertyDef FlGasVolDiff
        {
            get
            {
                if (_flGasVolDiff == null)
                {
                    _flGasVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FL_GAS_VOL_DIFF);
                }
                return _flGasVolDiff;
            }
        }

        /// <summary>
        /// FL_LIQ_VOL_DIFF is separate from LIQ_VOL_DIFF, so FlLiqVolDiff and LiqVolDiff never
        /// share a cached definition.
        /// </summary>
        public ItemPropertyDef FlLiqVolDiff
        {
            get
            {
                if (_flLiqVolDiff == null)
                {
                    _flLiqVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FL_LIQ_VOL_DIFF);
                }
                return _flLiqVolDiff;
            }
        }

        public ItemPropertyDef FlOilVolDiff
        {
            get
            {
                if (_flOilVolDiff == null)
                {
                    _flOilVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FL_OIL_VOL_DIFF);
                }
                return _flOilVolDiff;
            }
        }

        /// <summary>
        /// The six Flw getters, from FlwGasVol to FlwWetOilVol, each map one FLW_ id to its own
        /// field.
        /// </summary>
        public ItemPropertyDef FlwGasVol
        {
            get
            {
                if (_flwGasVol == null)
                {
                    _flwGasVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_GAS_VOL);
                }
                return _flwGasVol;
            }
        }

        /// <summary>
        /// FlwLiqDens is separate from LiqDens; each keeps its own cached definition.
        /// </summary>
        public ItemPropertyDef FlwLiqDens
        {
            get
            {
                if (_flwLiqDens == null)
                {
                    _flwLiqDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_LIQ_DENS);
                }
                return _flwLiqDens;
            }
        }

        public ItemPropertyDef FlwLiqVol
        {
            get
            {
                if (_flwLiqVol == null)
                {
                    _flwLiqVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_LIQ_VOL);
                }
                return _flwLiqVol;
            }
        }

        public ItemPropertyDef FlwOilDens
        {
            get
            {
                if (_flwOilDens == null)
                {
                    _flwOilDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_OIL_DENS);
                }
                return _flwOilDens;
            }
        }

        /// <summary>
        /// FlwWatDens uses FLW_WAT_DENS, with Wat rather than Water; WaterDens further down is a
        /// different id.
        /// </summary>
        public ItemPropertyDef FlwWatDens
        {
            get
            {
                if (_flwWatDens == null)
                {
                    _flwWatDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_WAT_DENS);
                }
                return _flwWatDens;
            }
        }

        public ItemPropertyDef FlwWetOilVol
        {
            get
            {
                if (_flwWetOilVol == null)
                {
                    _flwWetOilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FLW_WET_OIL_VOL);
                }
                return _flwWetOilVol;
            }
        }

        public ItemPropertyDef FrWatVolDiff
        {
            get
            {
                if (_frWatVolDiff == null)
                {
                    // The id is FR_WAT_VOL_DIFF, not the FREE_WAT_VOL used by FreeWatVol just
                    // below; the two getters share no field.
                    _frWatVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FR_WAT_VOL_DIFF);
                }
                return _frWatVolDiff;
            }
        }

        public ItemPropertyDef FreeWatVol
        {
            get
            {
                if (_freeWatVol == null)
                {
                    _freeWatVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FREE_WAT_VOL);
                }
                return _freeWatVol;
            }
        }

        /// <summary>
        /// FwLvl heads six getters (FwLvl, FwLvlFrac, FwLvlFracDiv, FwLvlFt, FwLvlIn, FwLvlPct)
        /// whose suffixes mirror Level through LevelPct, but with FW_LVL ids.
        /// </summary>
        public ItemPropertyDef FwLvl
        {
            get
            {
                if (_fwLvl == null)
                {
                    _fwLvl = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL);
                }
                return _fwLvl;
            }
        }

        public ItemPropertyDef FwLvlFrac
        {
            get
            {
                if (_fwLvlFrac == null)
                {
                    _fwLvlFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL_FRAC);
                }
                return _fwLvlFrac;
            }
        }

        /// <summary>
        /// FwLvlFracDiv is a separate definition from FwLvlFrac; this class returns both as plain
        /// ItemPropertyDef and holds no link between them.
        /// </summary>
        public ItemPropertyDef FwLvlFracDiv
        {
            get
            {
                if (_fwLvlFracDiv == null)
                {
                    _fwLvlFracDiv = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL_FRAC_DIV);
                }
                return _fwLvlFracDiv;
            }
        }

        /// <summary>
        /// FwLvlFt and FwLvlIn are two ids and two fields; no conversion between them happens here.
        /// </summary>
        public ItemPropertyDef FwLvlFt
        {
            get
            {
                if (_fwLvlFt == null)
                {
                    _fwLvlFt = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL_FT);
                }
                return _fwLvlFt;
            }
        }

        public ItemPropertyDef FwLvlIn
        {
            get
            {
                if (_fwLvlIn == null)
                {
                    _fwLvlIn = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL_IN);
                }
                return _fwLvlIn;
            }
        }

        public ItemPropertyDef FwLvlPct
        {
            get
            {
                if (_fwLvlPct == null)
                {
                    _fwLvlPct = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.FW_LVL_PCT);
                }
                return _fwLvlPct;
            }
        }

        /// <summary>
        /// GasVol and GasVolDiff are keyed by GAS_VOL and GAS_VOL_DIFF; CalcGasVol, FlwGasVol and
        /// OvrdGasVol use further ids again.
        /// </summary>
        public ItemPropertyDef GasVol
        {
            get
            {
                if (_gasVol == null)
                {
                    _gasVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.GAS_VOL);
                }
                return _gasVol;
            }
        }

        public ItemPropertyDef GasVolDiff
        {
            get
            {
                if (_gasVolDiff == null)
                {
                    _gasVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.GAS_VOL_DIFF);
                }
                return _gasVolDiff;
            }
        }

        /// <summary>
        /// ItemId returns the ItemPropertyDef for ITEM_ID, not an id value; the same holds for DbId
        /// and RowId.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.ITEM_ID);
                }
                return _itemId;
            }
        }

        /// <summary>
        /// LastUpdtDate and LastUpdtUser are two ids with separate fields, so each is looked up on
        /// its own first read.
        /// </summary>
        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LAST_UPDT_DATE);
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LAST_UPDT_USER);
                }
                return _lastUpdtUser;
            }
        }

        /// <summary>
        /// Level heads eight getters with LEVEL ids: the six whose suffixes the FwLvl group
        /// mirrors, plus LevelPh and LevelSld.
        /// </summary>
        public ItemPropertyDef Level
        {
            get
            {
                if (_level == null)
                {
                    _level = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL);
                }
                return _level;
            }
        }

        /// <summary>
        /// LevelFrac and LevelFracDiv are cached apart, just as FwLvlFrac and FwLvlFracDiv are.
        /// </summary>
        public ItemPropertyDef LevelFrac
        {
            get
            {
                if (_levelFrac == null)
                {
                    _levelFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_FRAC);
                }
                return _levelFrac;
            }
        }

        public ItemPropertyDef LevelFracDiv
        {
            get
            {
                if (_levelFracDiv == null)
                {
                    _levelFracDiv = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_FRAC_DIV);
                }
                return _levelFracDiv;
            }
        }

        public ItemPropertyDef LevelFt
        {
            get
            {
                if (_levelFt == null)
                {
                    _levelFt = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_FT);
                }
                return _levelFt;
            }
        }

        public ItemPropertyDef LevelIn
        {
            get
            {
                if (_levelIn == null)
                {
                    _levelIn = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_IN);
                }
                return _levelIn;
            }
        }

        public ItemPropertyDef LevelPct
        {
            get
            {
                if (_levelPct == null)
                {
                    _levelPct = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_PCT);
                }
                return _levelPct;
            }
        }

        /// <summary>
        /// LevelPh and LevelSld have no FwLvl counterpart in this class.
        /// </summary>
        public ItemPropertyDef LevelPh
        {
            get
            {
                if (_levelPh == null)
                {
                    _levelPh = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_PH);
                }
                return _levelPh;
            }
        }

        public ItemPropertyDef LevelSld
        {
            get
            {
                if (_levelSld == null)
                {
                    _levelSld = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LEVEL_SLD);
                }
                return _levelSld;
            }
        }

        /// <summary>
        /// LiqDens, LiqVol and LiqVolDiff each resolve one LIQ_ id; FlwLiqDens, FlwLiqVol and
        /// OvrdLiqVol are different definitions.
        /// </summary>
        public ItemPropertyDef LiqDens
        {
            get
            {
                if (_liqDens == null)
                {
                    _liqDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LIQ_DENS);
                }
                return _liqDens;
            }
        }

        public ItemPropertyDef LiqVol
        {
            get
            {
                if (_liqVol == null)
                {
                    _liqVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LIQ_VOL);
                }
                return _liqVol;
            }
        }

        public ItemPropertyDef LiqVolDiff
        {
            get
            {
                if (_liqVolDiff == null)
                {
                    _liqVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.LIQ_VOL_DIFF);
                }
                return _liqVolDiff;
            }
        }

        /// <summary>
        /// Property, field and id are spelled differently here: ObservedTemperature, _obsTemp and
        /// OBS_TEMP all belong to this one getter.
        /// </summary>
        public ItemPropertyDef ObservedTemperature
        {
            get
            {
                if (_obsTemp == null)
                {
                    _obsTemp = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OBS_TEMP);
                }
                return _obsTemp;
            }
        }

        /// <summary>
        /// OilDens, OilMass, OilVol and OilVolDiff each cache their own OIL_ definition.
        /// </summary>
        public ItemPropertyDef OilDens
        {
            get
            {
                if (_oilDens == null)
                {
                    _oilDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OIL_DENS);
                }
                return _oilDens;
            }
        }

        public ItemPropertyDef OilMass
        {
            get
            {
                if (_oilMass == null)
                {
                    _oilMass = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OIL_MASS);
                }
                return _oilMass;
            }
        }

        /// <summary>
        /// OIL_VOL is distinct from CALC_OIL_VOL and OVRD_OIL_VOL, so OilVol, CalcOilVol and
        /// OvrdOilVol can each return a different definition.
        /// </summary>
        public ItemPropertyDef OilVol
        {
            get
            {
                if (_oilVol == null)
                {
                    _oilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OIL_VOL);
                }
                return _oilVol;
            }
        }

        public ItemPropertyDef OilVolDiff
        {
            get
            {
                if (_oilVolDiff == null)
                {
                    _oilVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OIL_VOL_DIFF);
                }
                return _oilVolDiff;
            }
        }

        /// <summary>
        /// The four Ovrd getters, OvrdGasVol to OvrdWaterVol, use OVRD_ ids and are independent of
        /// the Calc getters with the same suffixes.
        /// </summary>
        public ItemPropertyDef OvrdGasVol
        {
            get
            {
                if (_ovrdGasVol == null)
                {
                    _ovrdGasVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OVRD_GAS_VOL);
                }
                return _ovrdGasVol;
            }
        }

        public ItemPropertyDef OvrdLiqVol
        {
            get
            {
                if (_ovrdLiqVol == null)
                {
                    _ovrdLiqVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OVRD_LIQ_VOL);
                }
                return _ovrdLiqVol;
            }
        }

        public ItemPropertyDef OvrdOilVol
        {
            get
            {
                if (_ovrdOilVol == null)
                {
                    _ovrdOilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OVRD_OIL_VOL);
                }
                return _ovrdOilVol;
            }
        }

        /// <summary>
        /// OvrdWaterVol uses OVRD_WATER_VOL, with Water spelled out, unlike the Wat ids elsewhere;
        /// a new getter must match the enum member's exact name.
        /// </summary>
        public ItemPropertyDef OvrdWaterVol
        {
            get
            {
                if (_ovrdWaterVol == null)
                {
                    _ovrdWaterVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.OVRD_WATER_VOL);
                }
                return _ovrdWaterVol;
            }
        }

        /// <summary>
        /// Period returns the PERIOD definition; nothing here relates it to StartDatetime or
        /// EndDatetime.
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.PERIOD);
                }
                return _period;
            }
        }

        /// <summary>
        /// Pressure and PressCorrFact are separate ids; reading one does not populate the other's
        /// field.
        /// </summary>
        public ItemPropertyDef Pressure
        {
            get
            {
                if (_pressure == null)
                {
                    _pressure = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.PRESSURE);
                }
                return _pressure;
            }
        }

        public ItemPropertyDef PressCorrFact
        {
            get
            {
                if (_pressCorrFact == null)
                {
                    _pressCorrFact = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.PRESS_CORR_FACT);
                }
                return _pressCorrFact;
            }
        }

        /// <summary>
        /// RowId and RowStatus each get their own lookup and field.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.ROW_ID);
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
                    _rowStatus = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.ROW_STATUS);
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
                    _startDatetime = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.START_DATETIME);
                }
                return _startDatetime;
            }
        }

        /// <summary>
        /// Temperature, ObservedTemperature and AmbientTemperature use three ids: TEMPERATURE,
        /// OBS_TEMP and AMBIENT_TEMP.
        /// </summary>
        public ItemPropertyDef Temperature
        {
            get
            {
                if (_temperature == null)
                {
                    _temperature = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.TEMPERATURE);
                }
                return _temperature;
            }
        }

        /// <summary>
        /// The property name is spelled out while the field is _ambTemp and the id is AMBIENT_TEMP;
        /// keep all three in step when renaming.
        /// </summary>
        public ItemPropertyDef AmbientTemperature
        {
            get
            {
                if (_ambTemp == null)
                {
                    _ambTemp = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.AMBIENT_TEMP);
                }
                return _ambTemp;
            }
        }

        /// <summary>
        /// TempCorrFact, PressCorrFact and ShellCorrectionFactor each map to their own id; this
        /// class does not combine the factors.
        /// </summary>
        public ItemPropertyDef TempCorrFact
        {
            get
            {
                if (_tempCorrFact == null)
                {
                    _tempCorrFact = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.TEMP_CORR_FACT);
                }
                return _tempCorrFact;
            }
        }

        /// <summary>
        /// RoofCorrectionVolume reads the ROOF_CORR_VOL id through _roofCorrVol.
        /// </summary>
        public ItemPropertyDef RoofCorrectionVolume
        {
            get
            {
                if (_roofCorrVol == null)
                {
                    _roofCorrVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.ROOF_CORR_VOL);
                }
                return _roofCorrVol;
            }
        }

        public ItemPropertyDef ShellCorrectionFactor
        {
            get
            {
                if (_shellCorrFactor == null)
                {
                    // The id name SHELL_CORR_F is shorter than the property name, so look for it
                    // under that spelling in ItemInventoryPropertyId.
                    _shellCorrFactor = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.SHELL_CORR_F);
                }
                return _shellCorrFactor;
            }
        }

        /// <summary>
        /// UpdateSource matches CreateSource by name but uses the UPDATE_SOURCE id.
        /// </summary>
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.UPDATE_SOURCE);
                }
                return _updateSource;
            }
        }

        /// <summary>
        /// Version returns the VERSION property definition; it says nothing about the version of
        /// this class or of the cache.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.VERSION);
                }
                return _version;
            }
        }

        /// <summary>
        /// WaterMass and OilMass are the getters here whose ids end in MASS.
        /// </summary>
        public ItemPropertyDef WaterMass
        {
            get
            {
                if (_waterMass == null)
                {
                    _waterMass = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WATER_MASS);
                }
                return _waterMass;
            }
        }

        /// <summary>
        /// WatInOilVol uses the WAT_IN_OIL_VOL id; despite the Oil in its name, it shares no field
        /// with the Oil getters.
        /// </summary>
        public ItemPropertyDef WatInOilVol
        {
            get
            {
                if (_watInOilVol == null)
                {
                    _watInOilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WAT_IN_OIL_VOL);
                }
                return _watInOilVol;
            }
        }

        /// <summary>
        /// WatVolDiff (WAT_VOL_DIFF) is distinct from FrWatVolDiff (FR_WAT_VOL_DIFF) above.
        /// </summary>
        public ItemPropertyDef WatVolDiff
        {
            get
            {
                if (_watVolDiff == null)
                {
                    _watVolDiff = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WAT_VOL_DIFF);
                }
                return _watVolDiff;
            }
        }

        /// <summary>
        /// WaterDens, WaterVol and WaterMass spell Water out in their ids, unlike FlwWatDens and
        /// WatVolDiff.
        /// </summary>
        public ItemPropertyDef WaterDens
        {
            get
            {
                if (_waterDens == null)
                {
                    _waterDens = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WATER_DENS);
                }
                return _waterDens;
            }
        }

        public ItemPropertyDef WaterVol
        {
            get
            {
                if (_waterVol == null)
                {
                    _waterVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WATER_VOL);
                }
                return _waterVol;
            }
        }

        /// <summary>
        /// SandVol and CalcSandVol use two different ids, SAND_VOL and CALC_SAND_VOL, and each is
        /// cached apart.
        /// </summary>
        public ItemPropertyDef SandVol
        {
            get
            {
                if (_sandVol == null)
                {
                    _sandVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.SAND_VOL);
                }
                return _sandVol;
            }
        }

        /// <summary>
        /// WetOilVol ends the list, and FlwWetOilVol is its FLW_ counterpart with a separate id. A
        /// new getter follows the same three steps: add a field that starts null, check it for
        /// null, then call GetPropertyDef with ItemTypeId.INVENTORY.
        /// </summary>
        public ItemPropertyDef WetOilVol
        {
            get
            {
                if (_wetOilVol == null)
                {
                    _wetOilVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY, ItemInventoryPropertyId.WET_OIL_VOL);
                }
                // Returns the field even while it is still null, so a caller gets null whenever
                // the cache had no definition for this id.
                return _wetOilVol;
            }
        }
    }
}
