/*
 * Gives lazily cached access to the PROD_TEST item type definition and its property definitions,
 * each fetched from ItemTypeDefCache by a string pair. On first read a getter calls the cache and
 * stores the result in its own private field, and later reads return that field unless it is still
 * null because the cache gave null. Keys fall into families: plain measured values and their AVG_,
 * FLW_ and OVRD_ counterparts for gas, oil and water, plus entries such as ROW_ID, VERSION and the
 * LAST_UPDT_ pair. The getters share no state, so read order does not matter.
 */
using System;
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Created without arguments. An instance does no lookups until a getter runs, and each
    /// instance caches on its own, so keeping one instance avoids repeated cache calls.
    /// </summary>
    public class ProdTestDef
    {

        /// <summary>
        /// Def asks GetItemDef for the whole type, while every other getter asks GetPropertyDef for
        /// one named property of the same type.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // A null field means either not yet fetched or fetched as null, and in both cases
                // the cache is called.
                if (_def == null)
                {
                    // PROD_TEST is the type key here and in every property lookup below, so
                    // renaming the type means editing all 49 literals.
                    _def = ItemTypeDefCache.GetItemDef("PROD_TEST");
                }
                return _def;
            }
        }
        /// <summary>
        /// The eight AVG_ getters, covering density and mass rate per fluid plus pressure and
        /// temperature, are independent lookups. None is computed here from its measured or
        /// override counterpart.
        /// </summary>
        public ItemPropertyDef AvgGasDensity
        {
            get
            {
                if (_avgGasDensity == null)
                {
                    _avgGasDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_GAS_DENSITY");
                }
                return _avgGasDensity;
            }
        }
        public ItemPropertyDef AvgGasMassRt
        {
            get
            {
                if (_avgGasMassRt == null)
                {
                    _avgGasMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_GAS_MASS_RT");
                }
                return _avgGasMassRt;
            }
        }
        public ItemPropertyDef AvgOilDensity
        {
            get
            {
                if (_avgOilDensity == null)
                {
                    _avgOilDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_OIL_DENSITY");
                }
                return _avgOilDensity;
            }
        }
        public ItemPropertyDef AvgOilMassRt
        {
            get
            {
                if (_avgOilMassRt == null)
                {
                    _avgOilMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_OIL_MASS_RT");
                }
                return _avgOilMassRt;
            }
        }
        public ItemPropertyDef AvgPress
        {
            get
            {
                if (_avgPress == null)
                {
                    _avgPress = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_PRESS");
                }
                return _avgPress;
            }
        }
        public ItemPropertyDef AvgTemp
        {
            get
            {
                if (_avgTemp == null)
                {
                    _avgTemp = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_TEMP");
                }
                return _avgTemp;
            }
        }
        public ItemPropertyDef AvgWatDensity
        {
            get
            {
                if (_avgWatDensity == null)
                {
                    _avgWatDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_WAT_DENSITY");
                }
                return _avgWatDensity;
            }
        }
        public ItemPropertyDef AvgWatMassRt
        {
            get
            {
                if (_avgWatMassRt == null)
                {
                    _avgWatMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "AVG_WAT_MASS_RT");
                }
                return _avgWatMassRt;
            }
        }
        /// <summary>
        /// CREATE_SOURCE pairs by name with UPDATE_SOURCE further down, but each has its own field
        /// and lookup.
        /// </summary>
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "CREATE_SOURCE");
                }
                return _createSource;
            }
        }
        /// <summary>
        /// As with every getter in this class, the C# name is the key converted from upper snake
        /// case (DB_ID to DbId), so either one can be found from the other.
        /// </summary>
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "DB_ID");
                }
                return _dbId;
            }
        }
        /// <summary>
        /// END_DATETIME and START_DATETIME are fetched separately, and nothing here relates the
        /// two.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "END_DATETIME");
                }
                return _endDatetime;
            }
        }
        /// <summary>
        /// EVENT_TYPE is fetched as a definition only. Whatever codes it allows are not listed in
        /// this class, unlike the NONE constant kept for PIPELINE's PRODUCT.
        /// </summary>
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "EVENT_TYPE");
                }
                return _eventType;
            }
        }
        /// <summary>
        /// The FLW_ volume rates for gas, oil and water form their own group of three keys, apart
        /// from the plain GAS_VOL_RT, OIL_VOL_RT and WAT_VOL_RT getters.
        /// </summary>
        public ItemPropertyDef FlwGasVolRt
        {
            get
            {
                if (_flwGasVolRt == null)
                {
                    _flwGasVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "FLW_GAS_VOL_RT");
                }
                return _flwGasVolRt;
            }
        }
        public ItemPropertyDef FlwOilVolRt
        {
            get
            {
                if (_flwOilVolRt == null)
                {
                    _flwOilVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "FLW_OIL_VOL_RT");
                }
                return _flwOilVolRt;
            }
        }
        public ItemPropertyDef FlwWatVolRt
        {
            get
            {
                if (_flwWatVolRt == null)
                {
                    _flwWatVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "FLW_WAT_VOL_RT");
                }
                return _flwWatVolRt;
            }
        }
        /// <summary>
        /// Gas has three density keys in this class: GAS_DENSITY, AVG_GAS_DENSITY and
        /// OVRD_GAS_DENS. The override key is shortened to DENS rather than DENSITY.
        /// </summary>
        public ItemPropertyDef GasDensity
        {
            get
            {
                if (_gasDensity == null)
                {
                    _gasDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "GAS_DENSITY");
                }
                return _gasDensity;
            }
        }
        public ItemPropertyDef GasMassRt
        {
            get
            {
                if (_gasMassRt == null)
                {
                    _gasMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "GAS_MASS_RT");
                }
                return _gasMassRt;
            }
        }
        /// <summary>
        /// GAS_VOL_RT is separate from FLW_GAS_VOL_RT and OVRD_GAS_VOL_RT. A caller must pick the
        /// matching getter, since none of them falls back to another.
        /// </summary>
        public ItemPropertyDef GasVolRt
        {
            get
            {
                if (_gasVolRt == null)
                {
                    _gasVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "GAS_VOL_RT");
                }
                return _gasVolRt;
            }
        }
        /// <summary>
        /// ITEM_ID is a PROD_TEST property like any other here, and the getter returns its
        /// definition, not an identifier value.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "ITEM_ID");
                }
                return _itemId;
            }
        }
        /// <summary>
        /// LAST_UPDT_DATE and LAST_UPDT_USER each have their own cached field, so reading one does
        /// not fetch the other.
        /// </summary>
        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "LAST_UPDT_DATE");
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "LAST_UPDT_USER");
                }
                return _lastUpdtUser;
            }
        }
        public ItemPropertyDef OilDensity
        {
            get
            {
                if (_oilDensity == null)
                {
                    _oilDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OIL_DENSITY");
                }
                return _oilDensity;
            }
        }
        /// <summary>
        /// Oil mass rate has three keys, OIL_MASS_RT, AVG_OIL_MASS_RT and OVRD_OIL_MASS_R, each
        /// with its own field.
        /// </summary>
        public ItemPropertyDef OilMassRt
        {
            get
            {
                if (_oilMassRt == null)
                {
                    _oilMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OIL_MASS_RT");
                }
                return _oilMassRt;
            }
        }
        public ItemPropertyDef OilVolRt
        {
            get
            {
                if (_oilVolRt == null)
                {
                    _oilVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OIL_VOL_RT");
                }
                return _oilVolRt;
            }
        }
        /// <summary>
        /// Nine OVRD_ getters cover density, mass rate and volume rate for gas, oil and water.
        /// OVRD_PRESS and OVRD_TEMP bring the total to eleven override keys.
        /// </summary>
        public ItemPropertyDef OvrdGasDens
        {
            get
            {
                if (_ovrdGasDens == null)
                {
                    _ovrdGasDens = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_GAS_DENS");
                }
                return _ovrdGasDens;
            }
        }
        /// <summary>
        /// The key ends in MASS_R rather than the MASS_RT of GAS_MASS_RT, so it cannot be built by
        /// prefixing OVRD_ to the plain key and must stay written out exactly.
        /// </summary>
        public ItemPropertyDef OvrdGasMassR
        {
            get
            {
                if (_ovrdGasMassR == null)
                {
                    _ovrdGasMassR = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_GAS_MASS_R");
                }
                return _ovrdGasMassR;
            }
        }
        public ItemPropertyDef OvrdGasVolRt
        {
            get
            {
                if (_ovrdGasVolRt == null)
                {
                    _ovrdGasVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_GAS_VOL_RT");
                }
                return _ovrdGasVolRt;
            }
        }
        public ItemPropertyDef OvrdOilDens
        {
            get
            {
                if (_ovrdOilDens == null)
                {
                    _ovrdOilDens = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_OIL_DENS");
                }
                return _ovrdOilDens;
            }
        }
        public ItemPropertyDef OvrdOilMassR
        {
            get
            {
                if (_ovrdOilMassR == null)
                {
                    _ovrdOilMassR = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_OIL_MASS_R");
                }
                return _ovrdOilMassR;
            }
        }
        public ItemPropertyDef OvrdOilVolRt
        {
            get
            {
                if (_ovrdOilVolRt == null)
                {
                    _ovrdOilVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_OIL_VOL_RT");
                }
                return _ovrdOilVolRt;
            }
        }
        /// <summary>
        /// Pressure and temperature each have three keys here: the plain PRESS or TEMP, plus their
        /// AVG_ and OVRD_ counterparts.
        /// </summary>
        public ItemPropertyDef OvrdPress
        {
            get
            {
                if (_ovrdPress == null)
                {
                    _ovrdPress = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_PRESS");
                }
                return _ovrdPress;
            }
        }
        public ItemPropertyDef OvrdTemp
        {
            get
            {
                if (_ovrdTemp == null)
                {
                    _ovrdTemp = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_TEMP");
                }
                return _ovrdTemp;
            }
        }
        public ItemPropertyDef OvrdWatDens
        {
            get
            {
                if (_ovrdWatDens == null)
                {
                    _ovrdWatDens = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_WAT_DENS");
                }
                return _ovrdWatDens;
            }
        }
        public ItemPropertyDef OvrdWatMassR
        {
            get
            {
                if (_ovrdWatMassR == null)
                {
                    _ovrdWatMassR = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_WAT_MASS_R");
                }
                return _ovrdWatMassR;
            }
        }
        public ItemPropertyDef OvrdWatVolRt
        {
            get
            {
                if (_ovrdWatVolRt == null)
                {
                    _ovrdWatVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "OVRD_WAT_VOL_RT");
                }
                return _ovrdWatVolRt;
            }
        }
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "PERIOD");
                }
                return _period;
            }
        }
        /// <summary>
        /// PRESS on PROD_TEST is unrelated to PIPELINE's STD_PRESS, since the two come from
        /// different type keys.
        /// </summary>
        public ItemPropertyDef Press
        {
            get
            {
                if (_press == null)
                {
                    _press = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "PRESS");
                }
                return _press;
            }
        }
        /// <summary>
        /// ROW_ID, ROW_STATUS and VERSION are fetched exactly like the measured values, because the
        /// class treats every key alike.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "ROW_ID");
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
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "ROW_STATUS");
                }
                return _rowStatus;
            }
        }
        /// <summary>
        /// STABLE_END is declared before STABLE_START. Declaration order has no effect, because
        /// each getter runs only when it is read.
        /// </summary>
        public ItemPropertyDef StableEnd
        {
            get
            {
                if (_stableEnd == null)
                {
                    _stableEnd = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "STABLE_END");
                }
                return _stableEnd;
            }
        }
        public ItemPropertyDef StableStart
        {
            get
            {
                if (_stableStart == null)
                {
                    _stableStart = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "STABLE_START");
                }
                return _stableStart;
            }
        }
        /// <summary>
        /// START_DATETIME and STABLE_START are separate keys, and neither is derived from the other
        /// here.
        /// </summary>
        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "START_DATETIME");
                }
                return _startDatetime;
            }
        }
        /// <summary>
        /// TEMP, AVG_TEMP and OVRD_TEMP are three lookups, so reading Temp does not fill the other
        /// two fields.
        /// </summary>
        public ItemPropertyDef Temp
        {
            get
            {
                if (_temp == null)
                {
                    _temp = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "TEMP");
                }
                return _temp;
            }
        }
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "UPDATE_SOURCE");
                }
                return _updateSource;
            }
        }
        /// <summary>
        /// Returns the definition of the VERSION property and says nothing about any version of
        /// this class.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "VERSION");
                }
                return _version;
            }
        }
        /// <summary>
        /// Water mirrors oil and gas, with measured density, mass rate and volume rate plus the
        /// AVG_ and OVRD_ counterparts defined above.
        /// </summary>
        public ItemPropertyDef WatDensity
        {
            get
            {
                if (_watDensity == null)
                {
                    _watDensity = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "WAT_DENSITY");
                }
                return _watDensity;
            }
        }
        public ItemPropertyDef WatMassRt
        {
            get
            {
                if (_watMassRt == null)
                {
                    _watMassRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "WAT_MASS_RT");
                }
                return _watMassRt;
            }
        }
        /// <summary>
        /// This is the last getter, and its field _watVolRt closes the list below, which keeps one
        /// field per getter in the same order.
        /// </summary>
        public ItemPropertyDef WatVolRt
        {
            get
            {
                if (_watVolRt == null)
                {
                    _watVolRt = ItemTypeDefCache.GetPropertyDef("PROD_TEST", "WAT_VOL_RT");
                }
                return _watVolRt;
            }
        }
        /// <summary>
        /// All 49 backing fields start as null, which matches the C# default, and only each field's
        /// own getter ever writes it.
        /// </summary>
        private ItemDef _def=null;
        private ItemPropertyDef _avgGasDensity = null;
        private ItemPropertyDef _avgGasMassRt = null;
        private ItemPropertyDef _avgOilDensity = null;
        private ItemPropertyDef _avgOilMassRt = null;
        private ItemPropertyDef _avgPress = null;
        private ItemPropertyDef _avgTemp = null;
        private ItemPropertyDef _avgWatDensity = null;
        private ItemPropertyDef _avgWatMassRt = null;
        private ItemPropertyDef _createSource = null;
        private ItemPropertyDef _dbId = null;
        private ItemPropertyDef _endDatetime = null;
        private ItemPropertyDef _eventType = null;
        private ItemPropertyDef _flwGasVolRt = null;
        private ItemPropertyDef _flwOilVolRt = null;
        private ItemPropertyDef _flwWatVolRt = null;
        private ItemPropertyDef _gasDensity = null;
        private ItemPropertyDef _gasMassRt = null;
        private ItemPropertyDef _gasVolRt = null;
        private ItemPropertyDef _itemId = null;
        private ItemPropertyDef _lastUpdtDate = null;
        private ItemPropertyDef _lastUpdtUser = null;
        private ItemPropertyDef _oilDensity = null;
        private ItemPropertyDef _oilMassRt = null;
        private ItemPropertyDef _oilVolRt = null;
        /// <summary>
        /// Override fields are cached apart from the measured ones, so reading both OvrdOilVolRt
        /// and OilVolRt makes two cache calls on first use.
        /// </summary>
        private ItemPropertyDef _ovrdGasDens = null;
        private ItemPropertyDef _ovrdGasMassR = null;
        private ItemPropertyDef _ovrdGasVolRt = null;
        private ItemPropertyDef _ovrdOilDens = null;
        private ItemPropertyDef _ovrdOilMassR = null;
        private ItemPropertyDef _ovrdOilVolRt = null;
        private ItemPropertyDef _ovrdPress = null;
        private ItemPropertyDef _ovrdTemp = null;
        private ItemPropertyDef _ovrdWatDens = null;
        private ItemPropertyDef _ovrdWatMassR = null;
        private ItemPropertyDef _ovrdWatVolRt = null;
        private ItemPropertyDef _period = null;
        private ItemPropertyDef _press = null;
        private ItemPropertyDef _rowId = null;
        private ItemPropertyDef _rowStatus = null;
        private ItemPropertyDef _stableEnd = null;
        private ItemPropertyDef _stableStart = null;
        private ItemPropertyDef _startDatetime = null;
        private ItemPropertyDef _temp = null;
        private ItemPropertyDef _updateSource = null;
        private ItemPropertyDef _version = null;
        private ItemPropertyDef _watDensity = null;
        private ItemPropertyDef _watMassRt = null;
        /// <summary>
        /// Adding a PROD_TEST property means adding a field here and a matching getter above with
        /// the exact key literal.
        /// </summary>
        private ItemPropertyDef _watVolRt = null;
    }
}
