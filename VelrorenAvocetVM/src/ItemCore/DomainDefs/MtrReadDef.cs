/*
 * Gives lazy, per-instance access to the ItemTypeDefCache definitions of the MTR_READ transaction
 * type or of any type whose ancestors include MTR_READ. The constructor checks the type name once
 * and keeps it. Each property getter then passes that name plus its own fixed key to the cache,
 * while Def passes the name alone. The result is stored in a private field, so repeat reads return
 * the stored object without another lookup. Nothing is fetched until a getter is first read, and a
 * null result is not remembered, so an unresolved key is looked up again on every read. All
 * getters read the stored name; none change it.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Every property getter has one shape: check its field for null, fetch with the stored type
    /// and its key string, store, return. A new property is added by repeating that shape with a
    /// new field and a new key.
    /// </summary>
    public class MtrReadDef 
    {
        /// <summary>
        /// Written only in the public constructor, after the check passes. A subtype name kept here
        /// makes every lookup resolve against that subtype rather than against MTR_READ.
        /// </summary>
        private string _transactionType;

        /// <summary>
        /// Private, so code outside the class cannot build an instance that skips the type check;
        /// an instance made through it would keep _transactionType null.
        /// </summary>
        private MtrReadDef() { }
        /// <summary>
        /// Throws before assigning the field, so a rejected name never yields a usable instance.
        /// </summary>
        public MtrReadDef(string transactionType) 
        { 
            // The equality test is ordinal, case-sensitive and short-circuits: "MTR_READ" itself
            // skips the ancestor lookup. Any other name, for example a type derived from MTR_READ,
            // must list MTR_READ among its ancestors or the next line throws. A name like
            // "mtr_read" fails the first test and is left to the ancestor check.
            if (transactionType != "MTR_READ" && !ItemTypeDefCache.GetTypeAncestors(transactionType).Contains("MTR_READ"))
            {
                // Passing the parameter name fills ArgumentException.ParamName, so callers can
                // tell which argument was rejected.
                throw new ArgumentException("The parameter transactionType must be MTR_READ or an inherited transaction.", "transactionType");
            }
            _transactionType = transactionType;
        }


#region ItemDef
        /// <summary>
        /// Item-level definition, cached apart from the property definitions: reading it does not
        /// load any of them, and reading them does not load it.
        /// </summary>
        private ItemDef _def;
        public ItemDef Def
        {
            get
            {
                // The null check is the only "not loaded yet" flag. If GetItemDef itself returns
                // null, the field stays null and the next read calls the cache again.
                if (_def == null)
                {
                    // Uses GetItemDef with the type name alone, unlike the property getters, which
                    // also pass a key.
                    _def = ItemTypeDefCache.GetItemDef(_transactionType);
                }
                return _def;
            }
        }
#endregion

#region ItemPropertyDef - BSW_MASS_FRAC
        /// <summary>
        /// Each BSW fraction key has its own field, so reading BswMassFrac does not fetch
        /// BSW_VOL_FRAC, and reading BswVolFrac does not fetch BSW_MASS_FRAC.
        /// </summary>
        private ItemPropertyDef _bswMassFrac;
        public ItemPropertyDef BswMassFrac
        {
            get
            {
                if (_bswMassFrac == null)
                {
                    // The cache receives the key string, not the C# property name. Renaming the
                    // property leaves the lookup unchanged, while changing the string changes
                    // which definition comes back.
                    _bswMassFrac = ItemTypeDefCache.GetPropertyDef(_transactionType, "BSW_MASS_FRAC");
                }
                return _bswMassFrac;
            }
        }
#endregion

#region ItemPropertyDef - BSW_VOL_FRAC
        /// <summary>
        /// Fetched only when BswVolFrac is read; constructing the object performs no lookups
        /// besides the ancestor check.
        /// </summary>
        private ItemPropertyDef _bswVolFrac;
        public ItemPropertyDef BswVolFrac
        {
            get
            {
                if (_bswVolFrac == null)
                {
                    _bswVolFrac = ItemTypeDefCache.GetPropertyDef(_transactionType, "BSW_VOL_FRAC");
                }
                return _bswVolFrac;
            }
        }
#endregion

#region ItemPropertyDef - CALC_GAS_VOL
        /// <summary>
        /// The three CALC_*_VOL keys are fetched one by one on demand. A caller reading all three
        /// triggers three separate cache calls on first use.
        /// </summary>
        private ItemPropertyDef _calcGasVol;
        public ItemPropertyDef CalcGasVol
        {
            get
            {
                if (_calcGasVol == null)
                {
                    // The assignment sits inside the null check, so after a non-null result this
                    // getter never calls the cache again for this instance.
                    _calcGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "CALC_GAS_VOL");
                }
                return _calcGasVol;
            }
        }
#endregion

#region ItemPropertyDef - CALC_OIL_VOL
        private ItemPropertyDef _calcOilVol;
        public ItemPropertyDef CalcOilVol
        {
            get
            {
                if (_calcOilVol == null)
                {
                    _calcOilVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "CALC_OIL_VOL");
                }
                return _calcOilVol;
            }
        }
#endregion

#region ItemPropertyDef - CALC_WATER_VOL
        private ItemPropertyDef _calcWaterVol;
        public ItemPropertyDef CalcWaterVol
        {
            get
            {
                if (_calcWaterVol == null)
                {
                    _calcWaterVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "CALC_WATER_VOL");
                }
                return _calcWaterVol;
            }
        }
#endregion

#region ItemPropertyDef - CGR
        /// <summary>
        /// CGR, GOR and WGR are separate keys with separate fields, each fetched under the stored
        /// transaction type.
        /// </summary>
        private ItemPropertyDef _cgr;
        public ItemPropertyDef Cgr
        {
            get
            {
                if (_cgr == null)
                {
                    _cgr = ItemTypeDefCache.GetPropertyDef(_transactionType, "CGR");
                }
                return _cgr;
            }
        }
#endregion

#region ItemPropertyDef - COEFFICIENT
        private ItemPropertyDef _coefficient;
        public ItemPropertyDef Coefficient
        {
            get
            {
                if (_coefficient == null)
                {
                    _coefficient = ItemTypeDefCache.GetPropertyDef(_transactionType, "COEFFICIENT");
                }
                return _coefficient;
            }
        }
#endregion

#region ItemPropertyDef - CREATE_SOURCE
        /// <summary>
        /// CREATE_SOURCE pairs with UPDATE_SOURCE further down, as LAST_UPDT_DATE pairs with
        /// LAST_UPDT_USER; each of the four is cached on its own.
        /// </summary>
        private ItemPropertyDef _createSource;
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef(_transactionType, "CREATE_SOURCE");
                }
                return _createSource;
            }
        }
#endregion

#region ItemPropertyDef - CUM_GAS_EGY
        /// <summary>
        /// Four CUM_ keys follow (GAS_EGY, GAS_VOL, LIQ_VOL, MASS), each cached in its own field
        /// and loaded only when its getter is first read.
        /// </summary>
        private ItemPropertyDef _cumGasEgy;
        public ItemPropertyDef CumGasEgy
        {
            get
            {
                if (_cumGasEgy == null)
                {
                    _cumGasEgy = ItemTypeDefCache.GetPropertyDef(_transactionType, "CUM_GAS_EGY");
                }
                return _cumGasEgy;
            }
        }
#endregion

#region ItemPropertyDef - CUM_GAS_VOL
        /// <summary>
        /// CUM_GAS_VOL has its own field even though CUM_GAS_EGY above shares the CUM_GAS_ prefix;
        /// the getters pass whole keys, not prefixes.
        /// </summary>
        private ItemPropertyDef _cumGasVol;
        public ItemPropertyDef CumGasVol
        {
            get
            {
                if (_cumGasVol == null)
                {
                    _cumGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "CUM_GAS_VOL");
                }
                return _cumGasVol;
            }
        }
#endregion

#region ItemPropertyDef - CUM_LIQ_VOL
        private ItemPropertyDef _cumLiqVol;
        public ItemPropertyDef CumLiqVol
        {
            get
            {
                if (_cumLiqVol == null)
                {
                    _cumLiqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "CUM_LIQ_VOL");
                }
                return _cumLiqVol;
            }
        }
#endregion

#region ItemPropertyDef - CUM_MASS
        private ItemPropertyDef _cumMass;
        public ItemPropertyDef CumMass
        {
            get
            {
                if (_cumMass == null)
                {
                    _cumMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "CUM_MASS");
                }
                return _cumMass;
            }
        }
#endregion

#region ItemPropertyDef - DB_ID
        /// <summary>
        /// DB_ID, ITEM_ID, ROW_ID, ROW_STATUS and VERSION are looked up like any other key; nothing
        /// here treats them differently from the measured values.
        /// </summary>
        private ItemPropertyDef _dbId;
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef(_transactionType, "DB_ID");
                }
                return _dbId;
            }
        }
#endregion

#region ItemPropertyDef - DIFF_PRESS
        /// <summary>
        /// DIFF_PRESS and DIFF_ROOT are distinct keys; the second is fetched, not computed from the
        /// first.
        /// </summary>
        private ItemPropertyDef _diffPress;
        public ItemPropertyDef DiffPress
        {
            get
            {
                if (_diffPress == null)
                {
                    _diffPress = ItemTypeDefCache.GetPropertyDef(_transactionType, "DIFF_PRESS");
                }
                return _diffPress;
            }
        }
#endregion

#region ItemPropertyDef - DIFF_ROOT
        private ItemPropertyDef _diffRoot;
        public ItemPropertyDef DiffRoot
        {
            get
            {
                if (_diffRoot == null)
                {
                    _diffRoot = ItemTypeDefCache.GetPropertyDef(_transactionType, "DIFF_ROOT");
                }
                return _diffRoot;
            }
        }
#endregion

#region ItemPropertyDef - EGY_RATE
        private ItemPropertyDef _egyRate;
        public ItemPropertyDef EgyRate
        {
            get
            {
                if (_egyRate == null)
                {
                    _egyRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "EGY_RATE");
                }
                return _egyRate;
            }
        }
#endregion

#region ItemPropertyDef - END_DATETIME
        /// <summary>
        /// END_DATETIME and START_DATETIME are independent lookups; this class neither checks nor
        /// needs any order between them.
        /// </summary>
        private ItemPropertyDef _endDatetime;
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef(_transactionType, "END_DATETIME");
                }
                return _endDatetime;
            }
        }
#endregion

#region ItemPropertyDef - EVENT_TYPE
        /// <summary>
        /// EVENT_TYPE comes back as the same ItemPropertyDef type as every numeric key here.
        /// </summary>
        private ItemPropertyDef _eventType;
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef(_transactionType, "EVENT_TYPE");
                }
                return _eventType;
            }
        }
#endregion

#region ItemPropertyDef - EXP_FACTOR
        /// <summary>
        /// EXP_FACTOR is a separate key from THERMAL_EXP_F below; both are fetched and neither is
        /// derived here.
        /// </summary>
        private ItemPropertyDef _expFactor;
        public ItemPropertyDef ExpFactor
        {
            get
            {
                if (_expFactor == null)
                {
                    _expFactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "EXP_FACTOR");
                }
                return _expFactor;
            }
        }
#endregion

#region ItemPropertyDef - FLOW_TIME
        /// <summary>
        /// Like every getter here, FlowTime returns whatever the cache gives, including null when
        /// no FLOW_TIME definition exists for the stored type.
        /// </summary>
        private ItemPropertyDef _flowTime;
        public ItemPropertyDef FlowTime
        {
            get
            {
                if (_flowTime == null)
                {
                    _flowTime = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLOW_TIME");
                }
                return _flowTime;
            }
        }
#endregion

#region ItemPropertyDef - FLW_GAS_DENS
        /// <summary>
        /// The seven FLW_ keys (GAS_DENS, GAS_VOL, LIQ_DENS, LIQ_VOL, OIL_DENS, OIL_VOL, ZFACTOR)
        /// differ from the unprefixed GAS_DENS, LIQ_DENS, OIL_DENS and ZFACTOR. Each prefixed and
        /// unprefixed pair is therefore two separate lookups.
        /// </summary>
        private ItemPropertyDef _flwGasDens;
        public ItemPropertyDef FlwGasDens
        {
            get
            {
                if (_flwGasDens == null)
                {
                    _flwGasDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_GAS_DENS");
                }
                return _flwGasDens;
            }
        }
#endregion

#region ItemPropertyDef - FLW_GAS_VOL
        private ItemPropertyDef _flwGasVol;
        public ItemPropertyDef FlwGasVol
        {
            get
            {
                if (_flwGasVol == null)
                {
                    _flwGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_GAS_VOL");
                }
                return _flwGasVol;
            }
        }
#endregion

#region ItemPropertyDef - FLW_LIQ_DENS
        private ItemPropertyDef _flwLiqDens;
        public ItemPropertyDef FlwLiqDens
        {
            get
            {
                if (_flwLiqDens == null)
                {
                    _flwLiqDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_LIQ_DENS");
                }
                return _flwLiqDens;
            }
        }
#endregion

#region ItemPropertyDef - FLW_LIQ_VOL
        private ItemPropertyDef _flwLiqVol;
        public ItemPropertyDef FlwLiqVol
        {
            get
            {
                if (_flwLiqVol == null)
                {
                    _flwLiqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_LIQ_VOL");
                }
                return _flwLiqVol;
            }
        }
#endregion

#region ItemPropertyDef - FLW_OIL_DENS
        private ItemPropertyDef _flwOilDens;
        public ItemPropertyDef FlwOilDens
        {
            get
            {
                if (_flwOilDens == null)
                {
                    _flwOilDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_OIL_DENS");
                }
                return _flwOilDens;
            }
        }
#endregion

#region ItemPropertyDef - FLW_OIL_VOL
        private ItemPropertyDef _flwOilVol;
        public ItemPropertyDef FlwOilVol
        {
            get
            {
                if (_flwOilVol == null)
                {
                    _flwOilVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_OIL_VOL");
                }
                return _flwOilVol;
            }
        }
#endregion

#region ItemPropertyDef - FLW_ZFACTOR
        /// <summary>
        /// FLW_ZFACTOR, MTR_ZFACTOR and ZFACTOR are three keys cached in three fields; reading one
        /// never fills another.
        /// </summary>
        private ItemPropertyDef _flwZfactor;
        public ItemPropertyDef FlwZfactor
        {
            get
            {
                if (_flwZfactor == null)
                {
                    _flwZfactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "FLW_ZFACTOR");
                }
                return _flwZfactor;
            }
        }
#endregion

#region ItemPropertyDef - GAS_DENS
        /// <summary>
        /// GAS_DENS is the unprefixed key, separate from FLW_GAS_DENS and MTR_GAS_DENS.
        /// </summary>
        private ItemPropertyDef _gasDens;
        public ItemPropertyDef GasDens
        {
            get
            {
                if (_gasDens == null)
                {
                    _gasDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_DENS");
                }
                return _gasDens;
            }
        }
#endregion

#region ItemPropertyDef - GAS_ENERGY
        /// <summary>
        /// GAS_ENERGY is a different key from EGY_RATE, IND_GAS_EGY and CUM_GAS_EGY; each has its
        /// own cached definition.
        /// </summary>
        private ItemPropertyDef _gasEnergy;
        public ItemPropertyDef GasEnergy
        {
            get
            {
                if (_gasEnergy == null)
                {
                    _gasEnergy = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_ENERGY");
                }
                return _gasEnergy;
            }
        }
#endregion

#region ItemPropertyDef - GAS_HEAT_MASS
        /// <summary>
        /// GAS_HEAT_MASS and GAS_HEAT_VOL are both fetched on request; choosing between them is
        /// left to callers.
        /// </summary>
        private ItemPropertyDef _gasHeatMass;
        public ItemPropertyDef GasHeatMass
        {
            get
            {
                if (_gasHeatMass == null)
                {
                    _gasHeatMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_HEAT_MASS");
                }
                return _gasHeatMass;
            }
        }
#endregion

#region ItemPropertyDef - GAS_HEAT_VOL
        private ItemPropertyDef _gasHeatVol;
        public ItemPropertyDef GasHeatVol
        {
            get
            {
                if (_gasHeatVol == null)
                {
                    _gasHeatVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_HEAT_VOL");
                }
                return _gasHeatVol;
            }
        }
#endregion

#region ItemPropertyDef - GAS_MASS
        /// <summary>
        /// GAS_MASS and GAS_MASS_RT differ only by the _RT suffix, so the exact string passed
        /// decides which definition returns.
        /// </summary>
        private ItemPropertyDef _gasMass;
        public ItemPropertyDef GasMass
        {
            get
            {
                if (_gasMass == null)
                {
                    _gasMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_MASS");
                }
                return _gasMass;
            }
        }
#endregion

#region ItemPropertyDef - GAS_MASS_RT
        private ItemPropertyDef _gasMassRt;
        public ItemPropertyDef GasMassRt
        {
            get
            {
                if (_gasMassRt == null)
                {
                    _gasMassRt = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_MASS_RT");
                }
                return _gasMassRt;
            }
        }
#endregion

#region ItemPropertyDef - GAS_VOL
        private ItemPropertyDef _gasVol;
        public ItemPropertyDef GasVol
        {
            get
            {
                if (_gasVol == null)
                {
                    _gasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_VOL");
                }
                return _gasVol;
            }
        }
#endregion

#region ItemPropertyDef - GAS_VOL_RATE
        /// <summary>
        /// The four *_VOL_RATE keys (GAS, LIQ, OIL, WATER) each have their own field, separate from
        /// the matching *_VOL keys.
        /// </summary>
        private ItemPropertyDef _gasVolRate;
        public ItemPropertyDef GasVolRate
        {
            get
            {
                if (_gasVolRate == null)
                {
                    _gasVolRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "GAS_VOL_RATE");
                }
                return _gasVolRate;
            }
        }
#endregion

#region ItemPropertyDef - GOR
        private ItemPropertyDef _gor;
        public ItemPropertyDef Gor
        {
            get
            {
                if (_gor == null)
                {
                    _gor = ItemTypeDefCache.GetPropertyDef(_transactionType, "GOR");
                }
                return _gor;
            }
        }
#endregion

#region ItemPropertyDef - IND_GAS_EGY
        /// <summary>
        /// The five IND_ keys (GAS_EGY, GAS_MASS, GAS_VOL, LIQ_MASS, LIQ_VOL) are fetched key by
        /// key; there is no batch load.
        /// </summary>
        private ItemPropertyDef _indGasEgy;
        public ItemPropertyDef IndGasEgy
        {
            get
            {
                if (_indGasEgy == null)
                {
                    _indGasEgy = ItemTypeDefCache.GetPropertyDef(_transactionType, "IND_GAS_EGY");
                }
                return _indGasEgy;
            }
        }
#endregion

#region ItemPropertyDef - IND_GAS_MASS
        private ItemPropertyDef _indGasMass;
        public ItemPropertyDef IndGasMass
        {
            get
            {
                if (_indGasMass == null)
                {
                    _indGasMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "IND_GAS_MASS");
                }
                return _indGasMass;
            }
        }
#endregion

#region ItemPropertyDef - IND_GAS_VOL
        private ItemPropertyDef _indGasVol;
        public ItemPropertyDef IndGasVol
        {
            get
            {
                if (_indGasVol == null)
                {
                    _indGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "IND_GAS_VOL");
                }
                return _indGasVol;
            }
        }
#endregion

#region ItemPropertyDef - IND_LIQ_MASS
        private ItemPropertyDef _indLiqMass;
        public ItemPropertyDef IndLiqMass
        {
            get
            {
                if (_indLiqMass == null)
                {
                    _indLiqMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "IND_LIQ_MASS");
                }
                return _indLiqMass;
            }
        }
#endregion

#region ItemPropertyDef - IND_LIQ_VOL
        private ItemPropertyDef _indLiqVol;
        public ItemPropertyDef IndLiqVol
        {
            get
            {
                if (_indLiqVol == null)
                {
                    _indLiqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "IND_LIQ_VOL");
                }
                return _indLiqVol;
            }
        }
#endregion

#region ItemPropertyDef - ITEM_ID
        /// <summary>
        /// ITEM_ID and DB_ID are two keys with two fields; the class does not relate them.
        /// </summary>
        private ItemPropertyDef _itemId;
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef(_transactionType, "ITEM_ID");
                }
                return _itemId;
            }
        }
#endregion

#region ItemPropertyDef - KFACTOR
        /// <summary>
        /// KFACTOR, METER_FACTOR and COEFFICIENT are separate keys. This class only fetches their
        /// definitions and never reads or combines values.
        /// </summary>
        private ItemPropertyDef _kfactor;
        public ItemPropertyDef Kfactor
        {
            get
            {
                if (_kfactor == null)
                {
                    _kfactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "KFACTOR");
                }
                return _kfactor;
            }
        }
#endregion

#region ItemPropertyDef - LAST_UPDT_DATE
        private ItemPropertyDef _lastUpdtDate;
        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef(_transactionType, "LAST_UPDT_DATE");
                }
                return _lastUpdtDate;
            }
        }
#endregion

#region ItemPropertyDef - LAST_UPDT_USER
        private ItemPropertyDef _lastUpdtUser;
        public ItemPropertyDef LastUpdtUser
        {
            get
            {
                if (_lastUpdtUser == null)
                {
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef(_transactionType, "LAST_UPDT_USER");
                }
                return _lastUpdtUser;
            }
        }
#endregion

#region ItemPropertyDef - LIQ_DENS
        /// <summary>
        /// The LIQ_ keys DENS, ENERGY, MASS, VOL and VOL_RATE each hold a separate cached
        /// definition.
        /// </summary>
        private ItemPropertyDef _liqDens;
        public ItemPropertyDef LiqDens
        {
            get
            {
                if (_liqDens == null)
                {
                    _liqDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "LIQ_DENS");
                }
                return _liqDens;
            }
        }
#endregion

#region ItemPropertyDef - LIQ_ENERGY
        private ItemPropertyDef _liqEnergy;
        public ItemPropertyDef LiqEnergy
        {
            get
            {
                if (_liqEnergy == null)
                {
                    _liqEnergy = ItemTypeDefCache.GetPropertyDef(_transactionType, "LIQ_ENERGY");
                }
                return _liqEnergy;
            }
        }
#endregion

#region ItemPropertyDef - LIQ_MASS
        private ItemPropertyDef _liqMass;
        public ItemPropertyDef LiqMass
        {
            get
            {
                if (_liqMass == null)
                {
                    _liqMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "LIQ_MASS");
                }
                return _liqMass;
            }
        }
#endregion

#region ItemPropertyDef - LIQ_VOL
        private ItemPropertyDef _liqVol;
        public ItemPropertyDef LiqVol
        {
            get
            {
                if (_liqVol == null)
                {
                    _liqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "LIQ_VOL");
                }
                return _liqVol;
            }
        }
#endregion

#region ItemPropertyDef - LIQ_VOL_RATE
        private ItemPropertyDef _liqVolRate;
        public ItemPropertyDef LiqVolRate
        {
            get
            {
                if (_liqVolRate == null)
                {
                    _liqVolRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "LIQ_VOL_RATE");
                }
                return _liqVolRate;
            }
        }
#endregion

#region ItemPropertyDef - MASS_RATE
        /// <summary>
        /// MASS_RATE is distinct from GAS_MASS_RT, which abbreviates rate differently; the string
        /// passed, not the C# name, decides the lookup.
        /// </summary>
        private ItemPropertyDef _massRate;
        public ItemPropertyDef MassRate
        {
            get
            {
                if (_massRate == null)
                {
                    _massRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "MASS_RATE");
                }
                return _massRate;
            }
        }
#endregion

#region ItemPropertyDef - METER_FACTOR
        /// <summary>
        /// METER_FACTOR is fetched apart from KFACTOR above, so a caller wanting both reads two
        /// getters.
        /// </summary>
        private ItemPropertyDef _meterFactor;
        public ItemPropertyDef MeterFactor
        {
            get
            {
                if (_meterFactor == null)
                {
                    _meterFactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "METER_FACTOR");
                }
                return _meterFactor;
            }
        }
#endregion

#region ItemPropertyDef - MTR_GAS_DENS
        /// <summary>
        /// The four MTR_ keys (GAS_DENS, GAS_HEAT, GAS_VOL, ZFACTOR) sit beside the FLW_ and
        /// unprefixed forms as further separate lookups.
        /// </summary>
        private ItemPropertyDef _mtrGasDens;
        public ItemPropertyDef MtrGasDens
        {
            get
            {
                if (_mtrGasDens == null)
                {
                    _mtrGasDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "MTR_GAS_DENS");
                }
                return _mtrGasDens;
            }
        }
#endregion

#region ItemPropertyDef - MTR_GAS_HEAT
        private ItemPropertyDef _mtrGasHeat;
        public ItemPropertyDef MtrGasHeat
        {
            get
            {
                if (_mtrGasHeat == null)
                {
                    _mtrGasHeat = ItemTypeDefCache.GetPropertyDef(_transactionType, "MTR_GAS_HEAT");
                }
                return _mtrGasHeat;
            }
        }
#endregion

#region ItemPropertyDef - MTR_GAS_VOL
        private ItemPropertyDef _mtrGasVol;
        public ItemPropertyDef MtrGasVol
        {
            get
            {
                if (_mtrGasVol == null)
                {
                    _mtrGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "MTR_GAS_VOL");
                }
                return _mtrGasVol;
            }
        }
#endregion

#region ItemPropertyDef - MTR_ZFACTOR
        private ItemPropertyDef _mtrZfactor;
        public ItemPropertyDef MtrZfactor
        {
            get
            {
                if (_mtrZfactor == null)
                {
                    _mtrZfactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "MTR_ZFACTOR");
                }
                return _mtrZfactor;
            }
        }
#endregion

#region ItemPropertyDef - OIL_DENS
        /// <summary>
        /// OIL_DENS, OIL_MASS, OIL_VOL and OIL_VOL_RATE are four lookups against the stored type.
        /// </summary>
        private ItemPropertyDef _oilDens;
        public ItemPropertyDef OilDens
        {
            get
            {
                if (_oilDens == null)
                {
                    _oilDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "OIL_DENS");
                }
                return _oilDens;
            }
        }
#endregion

#region ItemPropertyDef - OIL_MASS
        private ItemPropertyDef _oilMass;
        public ItemPropertyDef OilMass
        {
            get
            {
                if (_oilMass == null)
                {
                    _oilMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "OIL_MASS");
                }
                return _oilMass;
            }
        }
#endregion

#region ItemPropertyDef - OIL_VOL
        private ItemPropertyDef _oilVol;
        public ItemPropertyDef OilVol
        {
            get
            {
                if (_oilVol == null)
                {
                    _oilVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "OIL_VOL");
                }
                return _oilVol;
            }
        }
#endregion

#region ItemPropertyDef - OIL_VOL_RATE
        private ItemPropertyDef _oilVolRate;
        public ItemPropertyDef OilVolRate
        {
            get
            {
                if (_oilVolRate == null)
                {
                    _oilVolRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "OIL_VOL_RATE");
                }
                return _oilVolRate;
            }
        }
#endregion

#region ItemPropertyDef - OVRD_GAS_VOL
        /// <summary>
        /// The OVRD_ keys spell water as WAT (OVRD_WAT_VOL), while other keys spell WATER; the
        /// exact strings are what the cache receives.
        /// </summary>
        private ItemPropertyDef _ovrdGasVol;
        public ItemPropertyDef OvrdGasVol
        {
            get
            {
                if (_ovrdGasVol == null)
                {
                    _ovrdGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "OVRD_GAS_VOL");
                }
                return _ovrdGasVol;
            }
        }
#endregion

#region ItemPropertyDef - OVRD_LIQ_VOL
        private ItemPropertyDef _ovrdLiqVol;
        public ItemPropertyDef OvrdLiqVol
        {
            get
            {
                if (_ovrdLiqVol == null)
                {
                    _ovrdLiqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "OVRD_LIQ_VOL");
                }
                return _ovrdLiqVol;
            }
        }
#endregion

#region ItemPropertyDef - OVRD_OIL_VOL
        private ItemPropertyDef _ovrdOilVol;
        public ItemPropertyDef OvrdOilVol
        {
            get
            {
                if (_ovrdOilVol == null)
                {
                    _ovrdOilVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "OVRD_OIL_VOL");
                }
                return _ovrdOilVol;
            }
        }
#endregion

#region ItemPropertyDef - OVRD_WAT_VOL
        private ItemPropertyDef _ovrdWatVol;
        public ItemPropertyDef OvrdWatVol
        {
            get
            {
                if (_ovrdWatVol == null)
                {
                    _ovrdWatVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "OVRD_WAT_VOL");
                }
                return _ovrdWatVol;
            }
        }
#endregion

#region ItemPropertyDef - PERIOD
        /// <summary>
        /// PERIOD is fetched like the rest; this class does not check that START_DATETIME,
        /// END_DATETIME and PERIOD agree.
        /// </summary>
        private ItemPropertyDef _period;
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef(_transactionType, "PERIOD");
                }
                return _period;
            }
        }
#endregion

#region ItemPropertyDef - PIPE_SIZE
        /// <summary>
        /// PIPE_SIZE and PLATE_SIZE are independent lookups with independent fields.
        /// </summary>
        private ItemPropertyDef _pipeSize;
        public ItemPropertyDef PipeSize
        {
            get
            {
                if (_pipeSize == null)
                {
                    _pipeSize = ItemTypeDefCache.GetPropertyDef(_transactionType, "PIPE_SIZE");
                }
                return _pipeSize;
            }
        }
#endregion

#region ItemPropertyDef - PLATE_SIZE
        private ItemPropertyDef _plateSize;
        public ItemPropertyDef PlateSize
        {
            get
            {
                if (_plateSize == null)
                {
                    _plateSize = ItemTypeDefCache.GetPropertyDef(_transactionType, "PLATE_SIZE");
                }
                return _plateSize;
            }
        }
#endregion

#region ItemPropertyDef - PRESS
        /// <summary>
        /// PRESS and TEMP each have a matching *_CORR_FACT key; all four are separate lookups.
        /// </summary>
        private ItemPropertyDef _press;
        public ItemPropertyDef Press
        {
            get
            {
                if (_press == null)
                {
                    _press = ItemTypeDefCache.GetPropertyDef(_transactionType, "PRESS");
                }
                return _press;
            }
        }
#endregion

#region ItemPropertyDef - PRESS_CORR_FACT
        private ItemPropertyDef _pressCorrFact;
        public ItemPropertyDef PressCorrFact
        {
            get
            {
                if (_pressCorrFact == null)
                {
                    _pressCorrFact = ItemTypeDefCache.GetPropertyDef(_transactionType, "PRESS_CORR_FACT");
                }
                return _pressCorrFact;
            }
        }
#endregion

#region ItemPropertyDef - PULSE_COUNT
        /// <summary>
        /// PULSE_COUNT, like every definition here, is requested with the stored transaction type,
        /// so the cache resolves it for the subtype name when one was given.
        /// </summary>
        private ItemPropertyDef _pulseCount;
        public ItemPropertyDef PulseCount
        {
            get
            {
                if (_pulseCount == null)
                {
                    _pulseCount = ItemTypeDefCache.GetPropertyDef(_transactionType, "PULSE_COUNT");
                }
                return _pulseCount;
            }
        }
#endregion

#region ItemPropertyDef - RESET_GAS_VOL
        /// <summary>
        /// RESET_GAS_VOL and RESET_LIQ_VOL are cached separately; this class has no RESET_ key for
        /// oil or water.
        /// </summary>
        private ItemPropertyDef _resetGasVol;
        public ItemPropertyDef ResetGasVol
        {
            get
            {
                if (_resetGasVol == null)
                {
                    _resetGasVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "RESET_GAS_VOL");
                }
                return _resetGasVol;
            }
        }
#endregion

#region ItemPropertyDef - RESET_LIQ_VOL
        private ItemPropertyDef _resetLiqVol;
        public ItemPropertyDef ResetLiqVol
        {
            get
            {
                if (_resetLiqVol == null)
                {
                    _resetLiqVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "RESET_LIQ_VOL");
                }
                return _resetLiqVol;
            }
        }
#endregion

#region ItemPropertyDef - ROW_ID
        /// <summary>
        /// ROW_ID and ROW_STATUS follow the same pattern; nothing here replaces a definition once
        /// it is stored.
        /// </summary>
        private ItemPropertyDef _rowId;
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef(_transactionType, "ROW_ID");
                }
                return _rowId;
            }
        }
#endregion

#region ItemPropertyDef - ROW_STATUS
        private ItemPropertyDef _rowStatus;
        public ItemPropertyDef RowStatus
        {
            get
            {
                if (_rowStatus == null)
                {
                    _rowStatus = ItemTypeDefCache.GetPropertyDef(_transactionType, "ROW_STATUS");
                }
                return _rowStatus;
            }
        }
#endregion

#region ItemPropertyDef - START_DATETIME
        private ItemPropertyDef _startDatetime;
        public ItemPropertyDef StartDatetime
        {
            get
            {
                if (_startDatetime == null)
                {
                    _startDatetime = ItemTypeDefCache.GetPropertyDef(_transactionType, "START_DATETIME");
                }
                return _startDatetime;
            }
        }
#endregion

#region ItemPropertyDef - STAT_ROOT
        /// <summary>
        /// STAT_ROOT is a separate key from DIFF_ROOT above.
        /// </summary>
        private ItemPropertyDef _statRoot;
        public ItemPropertyDef StatRoot
        {
            get
            {
                if (_statRoot == null)
                {
                    _statRoot = ItemTypeDefCache.GetPropertyDef(_transactionType, "STAT_ROOT");
                }
                return _statRoot;
            }
        }
#endregion

#region ItemPropertyDef - TEMP
        /// <summary>
        /// TEMP is fetched separately from TEMP_CORR_FACT; neither getter loads the other.
        /// </summary>
        private ItemPropertyDef _temp;
        public ItemPropertyDef Temp
        {
            get
            {
                if (_temp == null)
                {
                    _temp = ItemTypeDefCache.GetPropertyDef(_transactionType, "TEMP");
                }
                return _temp;
            }
        }
#endregion

#region ItemPropertyDef - TEMP_CORR_FACT
        private ItemPropertyDef _tempCorrFact;
        public ItemPropertyDef TempCorrFact
        {
            get
            {
                if (_tempCorrFact == null)
                {
                    _tempCorrFact = ItemTypeDefCache.GetPropertyDef(_transactionType, "TEMP_CORR_FACT");
                }
                return _tempCorrFact;
            }
        }
#endregion

#region ItemPropertyDef - THERMAL_EXP_F
        /// <summary>
        /// This field name uses underscores, unlike its neighbours. Only ThermalExpF reads or
        /// writes it, and the key sent is THERMAL_EXP_F.
        /// </summary>
        private ItemPropertyDef _thermal_exp_f;
        public ItemPropertyDef ThermalExpF
        {
            get
            {
                if (_thermal_exp_f == null)
                {
                    _thermal_exp_f = ItemTypeDefCache.GetPropertyDef(_transactionType, "THERMAL_EXP_F");
                }
                return _thermal_exp_f;
            }
        }
#endregion

#region ItemPropertyDef - UPDATE_SOURCE
        /// <summary>
        /// UPDATE_SOURCE mirrors CREATE_SOURCE: same stored type, different key, separate field.
        /// </summary>
        private ItemPropertyDef _updateSource;
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef(_transactionType, "UPDATE_SOURCE");
                }
                return _updateSource;
            }
        }
#endregion

#region ItemPropertyDef - VERSION
        /// <summary>
        /// VERSION is one more key; the property returns its definition object, not a version
        /// value.
        /// </summary>
        private ItemPropertyDef _version;
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef(_transactionType, "VERSION");
                }
                return _version;
            }
        }
#endregion

#region ItemPropertyDef - WATER_DENS
        /// <summary>
        /// The WATER_ keys (DENS, MASS, VOL, VOL_RATE) use the full word, unlike OVRD_WAT_VOL.
        /// </summary>
        private ItemPropertyDef _waterDens;
        public ItemPropertyDef WaterDens
        {
            get
            {
                if (_waterDens == null)
                {
                    _waterDens = ItemTypeDefCache.GetPropertyDef(_transactionType, "WATER_DENS");
                }
                return _waterDens;
            }
        }
#endregion

#region ItemPropertyDef - WATER_MASS
        private ItemPropertyDef _waterMass;
        public ItemPropertyDef WaterMass
        {
            get
            {
                if (_waterMass == null)
                {
                    _waterMass = ItemTypeDefCache.GetPropertyDef(_transactionType, "WATER_MASS");
                }
                return _waterMass;
            }
        }
#endregion

#region ItemPropertyDef - WATER_VOL
        private ItemPropertyDef _waterVol;
        public ItemPropertyDef WaterVol
        {
            get
            {
                if (_waterVol == null)
                {
                    _waterVol = ItemTypeDefCache.GetPropertyDef(_transactionType, "WATER_VOL");
                }
                return _waterVol;
            }
        }
#endregion

#region ItemPropertyDef - WATER_VOL_RATE
        private ItemPropertyDef _waterVolRate;
        public ItemPropertyDef WaterVolRate
        {
            get
            {
                if (_waterVolRate == null)
                {
                    _waterVolRate = ItemTypeDefCache.GetPropertyDef(_transactionType, "WATER_VOL_RATE");
                }
                return _waterVolRate;
            }
        }
#endregion

#region ItemPropertyDef - WGR
        /// <summary>
        /// WGR shares the pattern of CGR and GOR; all three getters return ItemPropertyDef objects,
        /// not ratio values.
        /// </summary>
        private ItemPropertyDef _wgr;
        public ItemPropertyDef Wgr
        {
            get
            {
                if (_wgr == null)
                {
                    _wgr = ItemTypeDefCache.GetPropertyDef(_transactionType, "WGR");
                }
                return _wgr;
            }
        }
#endregion

#region ItemPropertyDef - ZFACTOR
        /// <summary>
        /// ZFACTOR is the last lookup. The class has no methods beyond these getters, so callers
        /// only ever read definitions through it.
        /// </summary>
        private ItemPropertyDef _zfactor;
        public ItemPropertyDef Zfactor
        {
            get
            {
                if (_zfactor == null)
                {
                    _zfactor = ItemTypeDefCache.GetPropertyDef(_transactionType, "ZFACTOR");
                }
                return _zfactor;
            }
        }
#endregion

    }
}
