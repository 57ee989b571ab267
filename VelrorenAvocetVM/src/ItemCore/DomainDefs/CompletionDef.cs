/*
 * Gives read-only, per-instance access to the "COMPLETION" item definition and 32 of its property
 * definitions. Each is pulled from ItemTypeDefCache the first time its getter sees a null field
 * and is kept for later reads. Every getter passes the "COMPLETION" key itself, so none depends on
 * another having run and the order of reads does not matter. A null answer from the cache is not
 * kept, so that getter asks again on its next read.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// There is no constructor and no way to clear the fields, so cached references live as long as
    /// the instance. A fresh instance starts empty and looks everything up again.
    /// </summary>
    public class CompletionDef
    {
        /// <summary>
        /// Null until Def is first read and the cache gives a non-null answer.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each field from here down backs the property of matching name. _condTheorM is the one
        /// whose name follows its cache key "COND_THEOR_M" rather than its property
        /// CondensateTheorM.
        /// </summary>
        private ItemPropertyDef _accId;
        private ItemPropertyDef _active;
        private ItemPropertyDef _chemInjArea;
        private ItemPropertyDef _condTheorM;
        private ItemPropertyDef _fdcId;
        private ItemPropertyDef _field;
        private ItemPropertyDef _gasDensity;
        private ItemPropertyDef _gasShrink;
        private ItemPropertyDef _gasTheorM;
        private ItemPropertyDef _latitude;
        private ItemPropertyDef _lease;
        private ItemPropertyDef _legacyId;
        private ItemPropertyDef _liftType;
        private ItemPropertyDef _longitude;
        private ItemPropertyDef _name;
        private ItemPropertyDef _nglFrac;
        private ItemPropertyDef _oilDensity;
        private ItemPropertyDef _oilTheorM;
        private ItemPropertyDef _operated;
        private ItemPropertyDef _product;
        private ItemPropertyDef _pumpCapacity;
        private ItemPropertyDef _pumpSerial;
        private ItemPropertyDef _pumpSize;
        private ItemPropertyDef _recovery;
        private ItemPropertyDef _regId;
        private ItemPropertyDef _status;
        private ItemPropertyDef _strokeLen;
        private ItemPropertyDef _type;
        private ItemPropertyDef _waterTheorM;
        private ItemPropertyDef _wellPumpType;
        private ItemPropertyDef _x;
        private ItemPropertyDef _y;

        /// <summary>
        /// Calls GetItemDef rather than GetPropertyDef and passes only the type key. The property
        /// getters never read this property, so loading a property definition leaves _def
        /// untouched.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("COMPLETION");
                }

                return _def;
            }
        }

        /// <summary>
        /// For example, the first read finds _accId null, calls GetPropertyDef("COMPLETION",
        /// "ACC_ID") and stores the result. Later reads return that stored reference with no
        /// further cache call, as long as it was not null.
        /// </summary>
        public ItemPropertyDef AccId
        {
            get
            {
                if (_accId == null)
                {
                    _accId = ItemTypeDefCache.GetPropertyDef("COMPLETION", "ACC_ID");
                }

                return _accId;
            }
        }

        /// <summary>
        /// Fetches "ACTIVE". Operated and Status use separate keys with their own fields, and
        /// reading one does not load the others.
        /// </summary>
        public ItemPropertyDef Active
        {
            get
            {
                if (_active == null)
                {
                    _active = ItemTypeDefCache.GetPropertyDef("COMPLETION", "ACTIVE");
                }

                return _active;
            }
        }

        public ItemPropertyDef ChemInjArea
        {
            get
            {
                if (_chemInjArea == null)
                {
                    _chemInjArea = ItemTypeDefCache.GetPropertyDef("COMPLETION", "CHEM_INJ_AREA");
                }

                return _chemInjArea;
            }
        }

        /// <summary>
        /// The public name is spelled out while the field and key stay abbreviated. Callers use
        /// CondensateTheorM, but the cache is asked for "COND_THEOR_M", so renaming the property
        /// does not change the lookup, while editing the string does.
        /// </summary>
        public ItemPropertyDef CondensateTheorM
        {
            get
            {
                if (_condTheorM == null)
                {
                    // Changing this literal changes which property definition is fetched and
                    // cached for CondensateTheorM; the field name plays no part in the lookup.
                    _condTheorM = ItemTypeDefCache.GetPropertyDef("COMPLETION", "COND_THEOR_M");
                }

                return _condTheorM;
            }
        }

        public ItemPropertyDef FdcId
        {
            get
            {
                if (_fdcId == null)
                {
                    _fdcId = ItemTypeDefCache.GetPropertyDef("COMPLETION", "FDC_ID");
                }

                return _fdcId;
            }
        }

        public ItemPropertyDef Field
        {
            get
            {
                if (_field == null)
                {
                    _field = ItemTypeDefCache.GetPropertyDef("COMPLETION", "FIELD");
                }

                return _field;
            }
        }

        public ItemPropertyDef GasDensity
        {
            get
            {
                if (_gasDensity == null)
                {
                    _gasDensity = ItemTypeDefCache.GetPropertyDef("COMPLETION", "GAS_DENSITY");
                }

                return _gasDensity;
            }
        }

        public ItemPropertyDef GasShrink
        {
            get
            {
                if (_gasShrink == null)
                {
                    _gasShrink = ItemTypeDefCache.GetPropertyDef("COMPLETION", "GAS_SHRINK");
                }

                return _gasShrink;
            }
        }

        /// <summary>
        /// GasTheorM, OilTheorM, WaterTheorM and CondensateTheorM share one shape with different
        /// keys and fields. When copying a getter, switch the field in the test, the assignment and
        /// the return, or one property would fill or return another's cached definition.
        /// </summary>
        public ItemPropertyDef GasTheorM
        {
            get
            {
                if (_gasTheorM == null)
                {
                    _gasTheorM = ItemTypeDefCache.GetPropertyDef("COMPLETION", "GAS_THEOR_M");
                }

                return _gasTheorM;
            }
        }

        /// <summary>
        /// Latitude and Longitude, like X and Y further down, are separate keys with separate
        /// fields, so each is fetched on its own first read.
        /// </summary>
        public ItemPropertyDef Latitude
        {
            get
            {
                if (_latitude == null)
                {
                    _latitude = ItemTypeDefCache.GetPropertyDef("COMPLETION", "LATITUDE");
                }

                return _latitude;
            }
        }

        public ItemPropertyDef Lease
        {
            get
            {
                if (_lease == null)
                {
                    _lease = ItemTypeDefCache.GetPropertyDef("COMPLETION", "LEASE");
                }

                return _lease;
            }
        }

        public ItemPropertyDef LegacyId
        {
            get
            {
                if (_legacyId == null)
                {
                    _legacyId = ItemTypeDefCache.GetPropertyDef("COMPLETION", "LEGACY_ID");
                }

                return _legacyId;
            }
        }

        /// <summary>
        /// LiftType and WellPumpType use the keys "LIFT_TYPE" and "WELL_PUMP_TYPE", and neither
        /// shares a field with PumpSize or PumpCapacity, so each is fetched separately.
        /// </summary>
        public ItemPropertyDef LiftType
        {
            get
            {
                if (_liftType == null)
                {
                    _liftType = ItemTypeDefCache.GetPropertyDef("COMPLETION", "LIFT_TYPE");
                }

                return _liftType;
            }
        }

        public ItemPropertyDef Longitude
        {
            get
            {
                if (_longitude == null)
                {
                    _longitude = ItemTypeDefCache.GetPropertyDef("COMPLETION", "LONGITUDE");
                }

                return _longitude;
            }
        }

        /// <summary>
        /// Returns the definition of the "NAME" property, not a name string; no item's value for
        /// that property is held in this class.
        /// </summary>
        public ItemPropertyDef Name
        {
            get
            {
                if (_name == null)
                {
                    _name = ItemTypeDefCache.GetPropertyDef("COMPLETION", "NAME");
                }

                return _name;
            }
        }

        public ItemPropertyDef NglFrac
        {
            get
            {
                if (_nglFrac == null)
                {
                    _nglFrac = ItemTypeDefCache.GetPropertyDef("COMPLETION", "NGL_FRAC");
                }

                return _nglFrac;
            }
        }

        public ItemPropertyDef OilDensity
        {
            get
            {
                if (_oilDensity == null)
                {
                    _oilDensity = ItemTypeDefCache.GetPropertyDef("COMPLETION", "OIL_DENSITY");
                }

                return _oilDensity;
            }
        }

        public ItemPropertyDef OilTheorM
        {
            get
            {
                if (_oilTheorM == null)
                {
                    _oilTheorM = ItemTypeDefCache.GetPropertyDef("COMPLETION", "OIL_THEOR_M");
                }

                return _oilTheorM;
            }
        }

        public ItemPropertyDef Operated
        {
            get
            {
                if (_operated == null)
                {
                    _operated = ItemTypeDefCache.GetPropertyDef("COMPLETION", "OPERATED");
                }

                return _operated;
            }
        }

        public ItemPropertyDef Product
        {
            get
            {
                if (_product == null)
                {
                    _product = ItemTypeDefCache.GetPropertyDef("COMPLETION", "PRODUCT");
                }

                return _product;
            }
        }

        public ItemPropertyDef PumpCapacity
        {
            get
            {
                if (_pumpCapacity == null)
                {
                    _pumpCapacity = ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_CAPACITY");
                }

                return _pumpCapacity;
            }
        }

        public ItemPropertyDef PumpSerial
        {
            get
            {
                if (_pumpSerial == null)
                {
                    _pumpSerial = ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_SERIAL");
                }

                return _pumpSerial;
            }
        }

        public ItemPropertyDef PumpSize
        {
            get
            {
                if (_pumpSize == null)
                {
                    _pumpSize = ItemTypeDefCache.GetPropertyDef("COMPLETION", "PUMP_SIZE");
                }

                return _pumpSize;
            }
        }

        public ItemPropertyDef Recovery
        {
            get
            {
                if (_recovery == null)
                {
                    _recovery = ItemTypeDefCache.GetPropertyDef("COMPLETION", "RECOVERY");
                }

                return _recovery;
            }
        }

        public ItemPropertyDef RegId
        {
            get
            {
                if (_regId == null)
                {
                    _regId = ItemTypeDefCache.GetPropertyDef("COMPLETION", "REG_ID");
                }

                return _regId;
            }
        }

        /// <summary>
        /// Fetches "STATUS" for "COMPLETION". This is a different type and key from DomainBaseDef's
        /// "DATA_STATUS", and the two are cached in different objects.
        /// </summary>
        public ItemPropertyDef Status
        {
            get
            {
                if (_status == null)
                {
                    _status = ItemTypeDefCache.GetPropertyDef("COMPLETION", "STATUS");
                }

                return _status;
            }
        }

        public ItemPropertyDef StrokeLen
        {
            get
            {
                if (_strokeLen == null)
                {
                    _strokeLen = ItemTypeDefCache.GetPropertyDef("COMPLETION", "STROKE_LEN");
                }

                return _strokeLen;
            }
        }

        /// <summary>
        /// In expressions such as static member calls, the simple name Type binds to this property
        /// inside this class, so code added here that calls a static member of System.Type must
        /// qualify it with the namespace.
        /// </summary>
        public ItemPropertyDef Type
        {
            get
            {
                if (_type == null)
                {
                    _type = ItemTypeDefCache.GetPropertyDef("COMPLETION", "TYPE");
                }

                return _type;
            }
        }

        public ItemPropertyDef WaterTheorM
        {
            get
            {
                if (_waterTheorM == null)
                {
                    _waterTheorM = ItemTypeDefCache.GetPropertyDef("COMPLETION", "WATER_THEOR_M");
                }

                return _waterTheorM;
            }
        }

        public ItemPropertyDef WellPumpType
        {
            get
            {
                if (_wellPumpType == null)
                {
                    _wellPumpType = ItemTypeDefCache.GetPropertyDef("COMPLETION", "WELL_PUMP_TYPE");
                }

                return _wellPumpType;
            }
        }

        /// <summary>
        /// Looks up the property key "X" under "COMPLETION" and caches it in _x; Y below does the
        /// same with its own key and field.
        /// </summary>
        public ItemPropertyDef X
        {
            get
            {
                if (_x == null)
                {
                    _x = ItemTypeDefCache.GetPropertyDef("COMPLETION", "X");
                }

                return _x;
            }
        }

        /// <summary>
        /// Like every getter here, this has only a get accessor, so outside code cannot replace the
        /// cached definition.
        /// </summary>
        public ItemPropertyDef Y
        {
            get
            {
                if (_y == null)
                {
                    _y = ItemTypeDefCache.GetPropertyDef("COMPLETION", "Y");
                }

                return _y;
            }
        }
    }
}
