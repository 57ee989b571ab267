/*
 * Gives typed, named access to the definition of the LIQUID_METER item type and to each of its
 * property definitions, which are looked up by string key from ItemTypeDefCache. Every getter
 * follows the same lazy pattern. On first read the backing field is null, so the getter asks the
 * cache with a type key and a property key, stores the result and returns it. Later reads return
 * the stored object without a lookup. Nothing is fetched until a property is read, no call order
 * is required, and each instance keeps its own fields, so a new LiquidMeterDef starts empty and
 * repeats the lookups.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    using Avocet;
    using System;

    /// <summary>
    /// Has no constructor and no state besides the memoized definitions, so an instance is usable
    /// as soon as it is created, with every field starting null.
    /// </summary>
    public class LiquidMeterDef
    {
        /// <summary>
        /// Holds the item-level definition, kept apart from the per-property fields below and
        /// filled only by the Def getter.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each ItemPropertyDef field below backs the property with the matching name and stays
        /// null until that property is read and the cache hands back a non-null value.
        /// </summary>
        private ItemPropertyDef _accId;
        private ItemPropertyDef _active;
        private ItemPropertyDef _bswM;
        private ItemPropertyDef _bswMfrac;
        private ItemPropertyDef _bswVfrac;
        private ItemPropertyDef _densM;
        private ItemPropertyDef _densSrc;
        private ItemPropertyDef _dispType;
        private ItemPropertyDef _fdcId;
        private ItemPropertyDef _flwLiqDens;
        private ItemPropertyDef _grsM;
        private ItemPropertyDef _legacyId;
        private ItemPropertyDef _liqSpecHeat;
        private ItemPropertyDef _mtrFactor;
        private ItemPropertyDef _name;
        private ItemPropertyDef _oilDens;
        private ItemPropertyDef _period;
        private ItemPropertyDef _pipeSize;
        private ItemPropertyDef _product;
        private ItemPropertyDef _purpose;
        private ItemPropertyDef _resetVal;
        private ItemPropertyDef _rollover;
        private ItemPropertyDef _rolloverUom;
        private ItemPropertyDef _shrinkFrac;
        private ItemPropertyDef _stdPress;
        private ItemPropertyDef _stdTemp;
        private ItemPropertyDef _ticketBswM;
        private ItemPropertyDef _tcktCorrM;
        private ItemPropertyDef _type;
        private ItemPropertyDef _volCorrM;
        private ItemPropertyDef _waterDens;

        /// <summary>
        /// Uses ItemTypeDefCache.GetItemDef, keyed by the type name alone, rather than
        /// GetPropertyDef, because it returns the definition of the item type as a whole and not
        /// one of its properties.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // Null doubles as "not loaded yet": if the cache returns null, nothing is
                // remembered and the next read calls the cache again, so a lookup that first fails
                // is retried on every access.
                if (this._def == null)
                {
                    this._def = ItemTypeDefCache.GetItemDef("LIQUID_METER");
                }
                return this._def;
            }
        }

        /// <summary>
        /// Shows the shared pattern. The first read of AccId calls GetPropertyDef("LIQUID_METER",
        /// "ACC_ID") and stores the result in _accId. A second read finds _accId set and returns
        /// that same object with no call.
        /// </summary>
        public ItemPropertyDef AccId
        {
            get
            {
                if (this._accId == null)
                {
                    // Both string keys must match the names the cache is filled with; nothing here
                    // checks them, so a mismatched key just yields whatever the cache returns for
                    // it.
                    this._accId = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "ACC_ID");
                }
                return this._accId;
            }
        }

        public ItemPropertyDef Active
        {
            get
            {
                if (this._active == null)
                {
                    this._active = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "ACTIVE");
                }
                return this._active;
            }
        }

        public ItemPropertyDef BswM
        {
            get
            {
                if (this._bswM == null)
                {
                    this._bswM = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "BSW_M");
                }
                return this._bswM;
            }
        }

        /// <summary>
        /// BswM, BswMfrac and BswVfrac are three distinct keys with three separate fields, so
        /// reading one of them loads only that one.
        /// </summary>
        public ItemPropertyDef BswMfrac
        {
            get
            {
                if (this._bswMfrac == null)
                {
                    this._bswMfrac = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "BSW_MFRAC");
                }
                return this._bswMfrac;
            }
        }

        public ItemPropertyDef BswVfrac
        {
            get
            {
                if (this._bswVfrac == null)
                {
                    this._bswVfrac = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "BSW_VFRAC");
                }
                return this._bswVfrac;
            }
        }

        /// <summary>
        /// Properties are loaded independently: reading DensM fills only _densM and leaves every
        /// other field untouched, so the lookup cost is paid per property and only on demand.
        /// </summary>
        public ItemPropertyDef DensM
        {
            get
            {
                if (this._densM == null)
                {
                    this._densM = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "DENS_M");
                }
                return this._densM;
            }
        }

        /// <summary>
        /// The cache is always asked with the fixed literals shown, never with caller input, so
        /// what a getter returns depends only on the cache's contents at the time of its first
        /// successful read.
        /// </summary>
        public ItemPropertyDef DensSrc
        {
            get
            {
                if (this._densSrc == null)
                {
                    this._densSrc = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "DENS_SRC");
                }
                return this._densSrc;
            }
        }

        public ItemPropertyDef DispType
        {
            get
            {
                if (this._dispType == null)
                {
                    this._dispType = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "DISP_TYPE");
                }
                return this._dispType;
            }
        }

        public ItemPropertyDef FdcId
        {
            get
            {
                if (this._fdcId == null)
                {
                    this._fdcId = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "FDC_ID");
                }
                return this._fdcId;
            }
        }

        public ItemPropertyDef FlwLiqDens
        {
            get
            {
                if (this._flwLiqDens == null)
                {
                    this._flwLiqDens = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "FLW_LIQ_DENS");
                }
                return this._flwLiqDens;
            }
        }

        public ItemPropertyDef GrsM
        {
            get
            {
                if (this._grsM == null)
                {
                    this._grsM = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "GRS_M");
                }
                return this._grsM;
            }
        }

        /// <summary>
        /// Returns the definition for the LEGACY_ID key in the same way as the other getters; it
        /// has no special handling.
        /// </summary>
        public ItemPropertyDef LegacyId
        {
            get
            {
                if (this._legacyId == null)
                {
                    this._legacyId = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "LEGACY_ID");
                }
                return this._legacyId;
            }
        }

        public ItemPropertyDef LiqSpecHeat
        {
            get
            {
                if (this._liqSpecHeat == null)
                {
                    this._liqSpecHeat = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "LIQ_SPEC_HEAT");
                }
                return this._liqSpecHeat;
            }
        }

        public ItemPropertyDef MtrFactor
        {
            get
            {
                if (this._mtrFactor == null)
                {
                    this._mtrFactor = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "MTR_FACTOR");
                }
                return this._mtrFactor;
            }
        }

        /// <summary>
        /// Returns the ItemPropertyDef for the NAME key, not a name string, so callers get the
        /// definition object through which a value would be read.
        /// </summary>
        public ItemPropertyDef Name
        {
            get
            {
                if (this._name == null)
                {
                    this._name = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "NAME");
                }
                return this._name;
            }
        }

        public ItemPropertyDef OilDens
        {
            get
            {
                if (this._oilDens == null)
                {
                    this._oilDens = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "OIL_DENS");
                }
                return this._oilDens;
            }
        }

        /// <summary>
        /// Like all the getters, this one is read-only. A caller cannot replace the cached
        /// definition, only obtain it.
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (this._period == null)
                {
                    this._period = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "PERIOD");
                }
                return this._period;
            }
        }

        public ItemPropertyDef PipeSize
        {
            get
            {
                if (this._pipeSize == null)
                {
                    this._pipeSize = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "PIPE_SIZE");
                }
                return this._pipeSize;
            }
        }

        public ItemPropertyDef Product
        {
            get
            {
                if (this._product == null)
                {
                    this._product = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "PRODUCT");
                }
                return this._product;
            }
        }

        public ItemPropertyDef Purpose
        {
            get
            {
                if (this._purpose == null)
                {
                    this._purpose = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "PURPOSE");
                }
                return this._purpose;
            }
        }

        public ItemPropertyDef ResetVal
        {
            get
            {
                if (this._resetVal == null)
                {
                    this._resetVal = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "RESET_VAL");
                }
                return this._resetVal;
            }
        }

        /// <summary>
        /// Rollover and RolloverUom each have their own key and field, so loading one does not load
        /// the other.
        /// </summary>
        public ItemPropertyDef Rollover
        {
            get
            {
                if (this._rollover == null)
                {
                    this._rollover = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "ROLLOVER");
                }
                return this._rollover;
            }
        }

        public ItemPropertyDef RolloverUom
        {
            get
            {
                if (this._rolloverUom == null)
                {
                    this._rolloverUom = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "ROLLOVER_UOM");
                }
                return this._rolloverUom;
            }
        }

        public ItemPropertyDef ShrinkFrac
        {
            get
            {
                if (this._shrinkFrac == null)
                {
                    this._shrinkFrac = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "SHRINK_FRAC");
                }
                return this._shrinkFrac;
            }
        }

        public ItemPropertyDef StdPress
        {
            get
            {
                if (this._stdPress == null)
                {
                    this._stdPress = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "STD_PRESS");
                }
                return this._stdPress;
            }
        }

        /// <summary>
        /// The getters share no lock. Two threads making a first read at the same time can both
        /// call the cache, and the field ends up holding whichever result was written last.
        /// </summary>
        public ItemPropertyDef StdTemp
        {
            get
            {
                if (this._stdTemp == null)
                {
                    this._stdTemp = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "STD_TEMP");
                }
                return this._stdTemp;
            }
        }

        public ItemPropertyDef TicketBswM
        {
            get
            {
                if (this._ticketBswM == null)
                {
                    this._ticketBswM = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "TICKET_BSW_M");
                }
                return this._ticketBswM;
            }
        }

        public ItemPropertyDef TicketVolCorrM
        {
            get
            {
                if (this._tcktCorrM == null)
                {
                    this._tcktCorrM = ItemTypeDefCache.GetPropertyDef("TANK", "TCKT_VOL_CORR_M");
                }
                return this._tcktCorrM;
            }
        }

        /// <summary>
        /// Returns the definition for the TYPE key, an ItemPropertyDef, in the same lazy way as the
        /// other getters.
        /// </summary>
        public ItemPropertyDef Type
        {
            get
            {
                if (this._type == null)
                {
                    this._type = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "TYPE");
                }
                return this._type;
            }
        }

        /// <summary>
        /// Reads through VolCorrM after the first successful lookup cost only a null check and a
        /// field read.
        /// </summary>
        public ItemPropertyDef VolCorrM
        {
            get
            {
                if (this._volCorrM == null)
                {
                    this._volCorrM = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "VOL_CORR_M");
                }
                return this._volCorrM;
            }
        }

        /// <summary>
        /// Last instance of the pattern. Once _waterDens is set it is never cleared, so this
        /// instance keeps returning the first definition it received, whatever the cache holds
        /// afterwards.
        /// </summary>
        public ItemPropertyDef WaterDens
        {
            get
            {
                if (this._waterDens == null)
                {
                    this._waterDens = ItemTypeDefCache.GetPropertyDef("LIQUID_METER", "WATER_DENS");
                }
                return this._waterDens;
            }
        }
    }
}
