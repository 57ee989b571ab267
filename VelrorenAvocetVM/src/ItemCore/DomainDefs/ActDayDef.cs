
/*
 * Gives typed, lazily cached access to the item definition registered under the type code ACT_DAY
 * and to each of its property definitions. Every getter asks ItemTypeDefCache for its definition,
 * keyed by the literal type code and an upper-case property code, stores the answer in its own
 * backing field and returns that field on later reads. The getters share no state except these
 * per-instance fields, which all start null, so they can be read in any order and no setup call is
 * needed first.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Each instance keeps its own set of cached definitions, so two ActDayDef objects each make
    /// their own first lookup for the same property; reusing one instance keeps the calls to
    /// ItemTypeDefCache to one per property.
    /// </summary>
    public class ActDayDef
    {
        /// <summary>
        /// Backing field for Def; null until the first read, and still null after it if the cache
        /// lookup returned null.
        /// </summary>
        ItemDef _def;

        /// <summary>
        /// One backing field per property getter below, each named after the property code it
        /// caches and each filled only by that getter's first read.
        /// </summary>
        ItemPropertyDef _allocator;
        ItemPropertyDef _createSource;
        ItemPropertyDef _dbId;
        ItemPropertyDef _endDatetime;
        ItemPropertyDef _estGasEgy;
        ItemPropertyDef _estGasMass;
        ItemPropertyDef _estGasVol;
        ItemPropertyDef _estLiqEgy;
        ItemPropertyDef _estLiqMass;
        ItemPropertyDef _estLiqVol;
        ItemPropertyDef _eventType;
        ItemPropertyDef _flowTime;
        ItemPropertyDef _gasEgy;
        ItemPropertyDef _gasMass;
        ItemPropertyDef _gasVol;
        ItemPropertyDef _injGasEgy;
        ItemPropertyDef _injGasMass;
        ItemPropertyDef _injGasVol;
        ItemPropertyDef _injLiquidEgy;
        ItemPropertyDef _injLiquidMass;
        ItemPropertyDef _injLiquidVol;
        ItemPropertyDef _injTime;
        ItemPropertyDef _itemId;
        ItemPropertyDef _lastUpdtDate;
        ItemPropertyDef _lastUpdtUser;
        ItemPropertyDef _liquidEgy;
        ItemPropertyDef _liquidMass;
        ItemPropertyDef _liquidVol;
        ItemPropertyDef _period;
        ItemPropertyDef _product;
        ItemPropertyDef _rowId;
        ItemPropertyDef _rowStatus;
        ItemPropertyDef _startDatetime;
        ItemPropertyDef _updateSource;
        ItemPropertyDef _version;

        /// <summary>
        /// Returns the ItemDef for type code ACT_DAY. The null check is the only guard, so if
        /// GetItemDef returns null, nothing useful is stored and the lookup runs again on the next
        /// read.
        /// </summary>
        public ItemDef Def 
        {
            get 
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("ACT_DAY");
                }
                return _def;
            }
        }
        /// <summary>
        /// Property code ALLOCATOR. As in every getter here, the type code string must stay
        /// identical to the one Def uses, or the property would be looked up under another item
        /// type.
        /// </summary>
        public ItemPropertyDef Allocator
        {
            get
            {
                if (_allocator == null)
                {
                    _allocator = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "ALLOCATOR");
                }
                return _allocator;
            }
        }
        /// <summary>
        /// CREATE_SOURCE and UPDATE_SOURCE are fetched and cached separately, so reading one does
        /// not load the other.
        /// </summary>
        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "CREATE_SOURCE");
                }
                return _createSource;
            }
        }
        /// <summary>
        /// DB_ID goes through the same cache call as the quantity codes; the getter treats
        /// identifying properties no differently from any other.
        /// </summary>
        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "DB_ID");
                }
                return _dbId;
            }
        }
        /// <summary>
        /// END_DATETIME; StartDatetime further down fetches START_DATETIME the same way, and
        /// nothing here ties the two together.
        /// </summary>
        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "END_DATETIME");
                }
                return _endDatetime;
            }
        }
        /// <summary>
        /// First of the six EST_ getters: gas and liquid, each with EGY, MASS and VOL codes.
        /// </summary>
        public ItemPropertyDef EstGasEgy
        {
            get
            {
                if (_estGasEgy == null)
                {
                    _estGasEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_GAS_EGY");
                }
                return _estGasEgy;
            }
        }
        public ItemPropertyDef EstGasMass
        {
            get
            {
                if (_estGasMass == null)
                {
                    _estGasMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_GAS_MASS");
                }
                return _estGasMass;
            }
        }
        public ItemPropertyDef EstGasVol
        {
            get
            {
                if (_estGasVol == null)
                {
                    _estGasVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_GAS_VOL");
                }
                return _estGasVol;
            }
        }
        /// <summary>
        /// The liquid codes under EST_ are shortened to LIQ, while the plain and INJ_ liquid codes
        /// spell LIQUID; the strings have to match the cache's keys exactly, so the two spellings
        /// cannot be unified in one place only.
        /// </summary>
        public ItemPropertyDef EstLiqEgy
        {
            get
            {
                if (_estLiqEgy == null)
                {
                    _estLiqEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_LIQ_EGY");
                }
                return _estLiqEgy;
            }
        }
        public ItemPropertyDef EstLiqMass
        {
            get
            {
                if (_estLiqMass == null)
                {
                    _estLiqMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_LIQ_MASS");
                }
                return _estLiqMass;
            }
        }
        public ItemPropertyDef EstLiqVol
        {
            get
            {
                if (_estLiqVol == null)
                {
                    _estLiqVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EST_LIQ_VOL");
                }
                return _estLiqVol;
            }
        }
        /// <summary>
        /// Returns whatever the cache hands back for EVENT_TYPE; the getter does no check on the
        /// returned definition.
        /// </summary>
        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "EVENT_TYPE");
                }
                return _eventType;
            }
        }
        /// <summary>
        /// FLOW_TIME pairs with INJ_TIME below; the INJ_ prefix is the only difference between
        /// their codes.
        /// </summary>
        public ItemPropertyDef FlowTime
        {
            get
            {
                if (_flowTime == null)
                {
                    _flowTime = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "FLOW_TIME");
                }
                return _flowTime;
            }
        }
        /// <summary>
        /// Plain GAS_ triple (EGY, MASS, VOL), with neither the EST_ nor the INJ_ prefix.
        /// </summary>
        public ItemPropertyDef GasEgy
        {
            get
            {
                if (_gasEgy == null)
                {
                    _gasEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "GAS_EGY");
                }
                return _gasEgy;
            }
        }
        public ItemPropertyDef GasMass
        {
            get
            {
                if (_gasMass == null)
                {
                    _gasMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "GAS_MASS");
                }
                return _gasMass;
            }
        }
        public ItemPropertyDef GasVol
        {
            get
            {
                if (_gasVol == null)
                {
                    _gasVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "GAS_VOL");
                }
                return _gasVol;
            }
        }
        /// <summary>
        /// INJ_ group: the gas codes use GAS and the liquid codes use LIQUID, the same spelling as
        /// the plain group.
        /// </summary>
        public ItemPropertyDef InjGasEgy
        {
            get
            {
                if (_injGasEgy == null)
                {
                    _injGasEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_GAS_EGY");
                }
                return _injGasEgy;
            }
        }
        public ItemPropertyDef InjGasMass
        {
            get
            {
                if (_injGasMass == null)
                {
                    _injGasMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_GAS_MASS");
                }
                return _injGasMass;
            }
        }
        public ItemPropertyDef InjGasVol
        {
            get
            {
                if (_injGasVol == null)
                {
                    _injGasVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_GAS_VOL");
                }
                return _injGasVol;
            }
        }
        public ItemPropertyDef InjLiquidEgy
        {
            get
            {
                if (_injLiquidEgy == null)
                {
                    _injLiquidEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_LIQUID_EGY");
                }
                return _injLiquidEgy;
            }
        }
        public ItemPropertyDef InjLiquidMass
        {
            get
            {
                if (_injLiquidMass == null)
                {
                    _injLiquidMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_LIQUID_MASS");
                }
                return _injLiquidMass;
            }
        }
        public ItemPropertyDef InjLiquidVol
        {
            get
            {
                if (_injLiquidVol == null)
                {
                    _injLiquidVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_LIQUID_VOL");
                }
                return _injLiquidVol;
            }
        }
        public ItemPropertyDef InjTime
        {
            get
            {
                if (_injTime == null)
                {
                    _injTime = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "INJ_TIME");
                }
                return _injTime;
            }
        }
        /// <summary>
        /// ITEM_ID, DB_ID and ROW_ID are three separate property codes, each cached in its own
        /// field.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "ITEM_ID");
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
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "LAST_UPDT_DATE");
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "LAST_UPDT_USER");
                }
                return _lastUpdtUser;
            }
        }
        /// <summary>
        /// Plain LIQUID_ triple; compare EstLiqEgy, whose code uses LIQ.
        /// </summary>
        public ItemPropertyDef LiquidEgy
        {
            get
            {
                if (_liquidEgy == null)
                {
                    _liquidEgy = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "LIQUID_EGY");
                }
                return _liquidEgy;
            }
        }
        public ItemPropertyDef LiquidMass
        {
            get
            {
                if (_liquidMass == null)
                {
                    _liquidMass = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "LIQUID_MASS");
                }
                return _liquidMass;
            }
        }
        public ItemPropertyDef LiquidVol
        {
            get
            {
                if (_liquidVol == null)
                {
                    _liquidVol = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "LIQUID_VOL");
                }
                return _liquidVol;
            }
        }
        /// <summary>
        /// Like every property here it is read-only, with no setter or reset, so a cached
        /// definition stays for the life of the instance.
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "PERIOD");
                }
                return _period;
            }
        }
        public ItemPropertyDef Product
        {
            get
            {
                if (_product == null)
                {
                    _product = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "PRODUCT");
                }
                return _product;
            }
        }
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "ROW_ID");
                }
                return _rowId;
            }
        }
        /// <summary>
        /// ROW_STATUS sits beside ROW_ID in the list, but the two getters have no link; each makes
        /// its own lookup.
        /// </summary>
        public ItemPropertyDef RowStatus
        {
            get
            {
                if (_rowStatus == null)
                {
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "ROW_STATUS");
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
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "START_DATETIME");
                }
                return _startDatetime;
            }
        }
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "UPDATE_SOURCE");
                }
                return _updateSource;
            }
        }
        /// <summary>
        /// Last getter. Adding a property takes a new backing field and a getter of this same
        /// shape, using the exact code string the cache knows for ACT_DAY.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("ACT_DAY", "VERSION");
                }
                return _version;
            }
        }
    }
}
