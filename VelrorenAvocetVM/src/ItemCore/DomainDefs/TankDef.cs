/*
 * Exposes the metadata of the "TANK" item type and of its properties as lazily loaded members over
 * private fields that all start null. Each synchronous getter asks ItemTypeDefCache for its
 * definition on first read, stores the result in its own field and returns the stored object on
 * later reads. If the cache returns null, the field stays null and the next read asks again. Most
 * getters are paired with an Async method that shares the same field, so when the getter has
 * already filled it the Async method returns it without a cache call. DefAsync writes its result
 * into _def, but the other Async methods go through GetValueAsync, which returns a fetched
 * definition without storing it, so their fields are filled only by the getters.
 */
using System.Threading.Tasks;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Apart from the static IncrementUnitPropertyName, an instance holds only these cached
    /// definitions, so two instances each perform their own first lookups for the same key. Every
    /// lookup passes the literal item type "TANK", so renaming that key means changing it in Def,
    /// DefAsync, each getter and each Async call.
    /// </summary>
    public class TankDef
    {
        // Private item definition definition
        private ItemDef _def;
        
        // Private item property definition definitions
        private ItemPropertyDef _accId;
        /// <summary>
        /// Fields declared together on one line are still independent: _active and _belowPlate, for
        /// example, have separate getters, keys ("ACTIVE", "BELOW_PLATE") and null checks, and
        /// reading one never loads the other.
        /// </summary>
        private ItemPropertyDef _active, _belowPlate;
        private ItemPropertyDef _capacity; 
        private ItemPropertyDef _defLiqDens;
        private ItemPropertyDef _defTemp;
        private ItemPropertyDef _defVolBsw;
        private ItemPropertyDef _densityM;
        private ItemPropertyDef _fdcId;
        private ItemPropertyDef _height, _horizontal, _hydrometerCorrection;
        private ItemPropertyDef _incrementUnit, _incrementVol;
        private ItemPropertyDef _latitude; 
        private ItemPropertyDef _legacyId;
        private ItemPropertyDef _longitude;
        private ItemPropertyDef _name; 
        private ItemPropertyDef _product;
        private ItemPropertyDef _roundFactor;
        private ItemPropertyDef _sealCount; 
        private ItemPropertyDef _sealPoint1, _sealPoint2, _sealPoint3, _sealPoint4, _sealPoint5;
        private ItemPropertyDef _strapType;
        private ItemPropertyDef _tankNo; 
        private ItemPropertyDef _type;
        private ItemPropertyDef _volumeM;
        /// <summary>
        /// _tcktCorrM backs TicketVolCorrM under key "TCKT_VOL_CORR_M", so the field, the property
        /// and the key are all spelled differently; trace a lookup by its key string rather than by
        /// the member name.
        /// </summary>
        private ItemPropertyDef _ticketM, _ticketBswM, _tcktCorrM; 
        private ItemPropertyDef _width; 
        private ItemPropertyDef _x, _y;
        /// <summary>
        /// _shellTempCorrM is looked up under "SHELL_TEMP_CORR", without the trailing M of its
        /// property name.
        /// </summary>
        private ItemPropertyDef _shellTempCorrM; 
        /// <summary>
        /// _shellRefTemp backs ShellReferenceTemp with key "SHELL_REF_TEMP", and
        /// _shellAreaExpFactor uses the shortened key "SHELL_AREA_EXPF".
        /// </summary>
        private ItemPropertyDef _shellAreaExpFactor, _shellRefTemp;

        // Private for RoofCorrectionM and child properties
        private ItemPropertyDef _roofCorrM;
        /// <summary>
        /// The roof fields below _roofCorrM are fetched independently of it: reading RoofWeight
        /// does not load _roofCorrM, and reading RoofCorrM does not load any of these.
        /// </summary>
        private ItemPropertyDef _roofWeight;
        private ItemPropertyDef _roofMinLevel;
        private ItemPropertyDef _roofRefDens;
        /// <summary>
        /// These two fields use the keys "ROOF_ADJ_ABOVE" and "ROOF_ADJ_BELOW", which are not
        /// spelled like their property names.
        /// </summary>
        private ItemPropertyDef _roofCorrVolAboveRefDens;
        private ItemPropertyDef _roofCorrVolBelowRefDens;


        #region The properties PropertyDef and Description (take their data from private class definitions)

        /// <summary>
        /// The conditional assignment runs on every read. Once _def holds a definition, it writes
        /// the same reference back; while the cache keeps returning null, every read repeats
        /// GetItemDef("TANK").
        /// </summary>
        public ItemDef Def
        {
            get
            {
                return _def = _def == null ?
                    ItemTypeDefCache.GetItemDef("TANK") : _def;
            }
        }

        /// <summary>
        /// Unlike the other Async methods, this one stores the awaited result in _def, so once it
        /// completes with a non-null definition the Def getter returns that object with no cache
        /// call. If _def is already set, it returns at once without awaiting the cache. The await
        /// has no ConfigureAwait(false), so the continuation resumes on the caller's captured
        /// context if there is one.
        /// </summary>
        public async Task<ItemDef> DefAsync()
        {
            return _def = _def == null ?
                await ItemTypeDefCache.GetItemDefAsync("TANK") : _def;
        }

        /// <summary>
        /// Worked case: with _accId null, the first read calls GetPropertyDef("TANK", "ACC_ID") and
        /// stores the result; a second read finds _accId set and returns it without touching the
        /// cache. Each getter below follows this pattern with its own field and key.
        /// </summary>
        public ItemPropertyDef AccId
        {
            get
            {
                return _accId = _accId == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ACC_ID") : _accId;
            }
        }

        /// <summary>
        /// Passes the current value of _accId rather than the field itself. If that value is null,
        /// GetValueAsync fetches through GetPropertyDefAsync and returns the object while _accId
        /// stays null, so a later AccId read still does its own synchronous lookup. If AccId was
        /// read first, this returns the stored field and never awaits the cache.
        /// </summary>
        public async Task<ItemPropertyDef> AccIdAsync()
        {
            return await GetValueAsync
                (_accId, itemType: "TANK",  property: "ACC_ID");
        }

        public ItemPropertyDef Active
        {
            get
            {
                return _active = _active == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ACTIVE") : _active;
            }
        }

        /// <summary>
        /// Any exception thrown by the cache's async lookup surfaces from this await, and the same
        /// holds for every sibling Async method; nothing here catches it or falls back to the
        /// synchronous getter.
        /// </summary>
        public async Task<ItemPropertyDef> ActiveAsync()
        {
            return await GetValueAsync
                (_active, itemType: "TANK", property: "ACTIVE");
        }

        public ItemPropertyDef BelowPlate
        {
            get
            {
                return _belowPlate = _belowPlate == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "BELOW_PLATE") : _belowPlate;
            }
        }

        public async Task<ItemPropertyDef> BelowPlateAsync()
        {
            return await GetValueAsync
                (_belowPlate, itemType: "TANK",  property: "BELOW_PLATE");
        }

        public ItemPropertyDef Capacity
        {
            get
            {
                return _capacity = _capacity == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "CAPACITY") : _capacity;
            }
        }

        /// <summary>
        /// For example, three CapacityAsync calls made while Capacity has never been read produce
        /// three GetPropertyDefAsync("TANK", "CAPACITY") calls. A single Capacity read beforehand
        /// turns all three into plain returns of _capacity.
        /// </summary>
        public async Task<ItemPropertyDef> CapacityAsync()
        {
            return await GetValueAsync
                (_capacity, itemType: "TANK", property: "CAPACITY");
        }

        public ItemPropertyDef DefLiqDens
        {
            get
            {
                return _defLiqDens = _defLiqDens == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "DEF_LIQ_DENS") : _defLiqDens;
            }
        }

        public async Task<ItemPropertyDef> DefLiqDensAsync()
        {
            return await GetValueAsync
                (_defLiqDens, itemType: "TANK",  property: "DEF_LIQ_DENS");
        }

        public ItemPropertyDef DefTemp
        {
            get
            {
                return _defTemp = _defTemp == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "DEF_TEMP") : _defTemp;
            }
        }

        public async Task<ItemPropertyDef> DefTempAsync()
        {
            return await GetValueAsync
                (_defTemp, itemType: "TANK",  property: "DEF_TEMP");
        }

        public ItemPropertyDef DefVolBsw
        {
            get
            {
                return _defVolBsw = _defVolBsw == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "DEF_VOL_BSW") : _defVolBsw;
            }
        }

        public async Task<ItemPropertyDef> DefVolBswAsync()
        {
            return await GetValueAsync
                (_defVolBsw, itemType: "TANK",  property: "DEF_VOL_BSW");
        }

        public ItemPropertyDef DensityM
        {
            get
            {
                return _densityM = _densityM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "DENSITY_M") : _densityM;
            }
        }

        public async Task<ItemPropertyDef> DensityMAsync()
        {
            return await GetValueAsync
                (_densityM, itemType: "TANK",  property: "DENSITY_M");
        }

        public ItemPropertyDef FdcId
        {
            get
            {
                return _fdcId = _fdcId == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "FDC_ID") : _fdcId;
            }
        }

        public async Task<ItemPropertyDef> FdcIdAsync()
        {
            return await GetValueAsync
                (_fdcId, itemType: "TANK",  property: "FDC_ID");
        }

        public ItemPropertyDef Height
        {
            get
            {
                return _height = _height == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "HEIGHT") : _height;
            }
        }

        public async Task<ItemPropertyDef> HeightAsync()
        {
            return await GetValueAsync
                (_height, itemType: "TANK", property: "HEIGHT");
        }

        public ItemPropertyDef Horizontal
        {
            get
            {
                return _horizontal = _horizontal == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "HORIZONTAL") : _horizontal;
            }
        }

        /// <summary>
        /// Looked up under "HYD_CORRECTION", a key spelled differently from the property name, and
        /// cached in _hydrometerCorrection alone.
        /// </summary>
        public ItemPropertyDef HydrometerCorrection
        {
            get
            {
                return _hydrometerCorrection = _hydrometerCorrection == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "HYD_CORRECTION") : _hydrometerCorrection;
            }
        }

        /// <summary>
        /// Pairs with the Horizontal getter through _horizontal and key "HORIZONTAL", not with the
        /// HydrometerCorrection getter just above it.
        /// </summary>
        public async Task<ItemPropertyDef> HorizontalAsync()
        {
            return await GetValueAsync
                (_horizontal, itemType: "TANK", property: "HORIZONTAL");
        }

        /// <summary>
        /// The key for the increment unit sits in a public static, writable field shared by all
        /// instances. IncrementUnit and IncrementUnitAsync read it at lookup time, so changing it
        /// affects every instance whose _incrementUnit is still null. Instances that already cached
        /// a definition keep the one fetched under the earlier key, because the getter no longer
        /// consults the field once _incrementUnit is set.
        /// </summary>
        public static string IncrementUnitPropertyName = "INCREMENT_UNIT";

        public ItemPropertyDef IncrementUnit
        {
            get
            {
                return _incrementUnit = _incrementUnit == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", IncrementUnitPropertyName) : _incrementUnit;
            }
        }

        /// <summary>
        /// Reads IncrementUnitPropertyName at call time, so this method and the getter fetch under
        /// the same key only if the static field is not changed between their lookups.
        /// </summary>
        public async Task<ItemPropertyDef> IncrementUnitAsync()
        {
            return await GetValueAsync
                (_incrementUnit, itemType: "TANK",  property: IncrementUnitPropertyName);
        }

        /// <summary>
        /// Uses the literal "INCREMENT_VOL", so changing IncrementUnitPropertyName has no effect on
        /// this lookup.
        /// </summary>
        public ItemPropertyDef IncrementVol
        {
            get
            {
                return _incrementVol = _incrementVol == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "INCREMENT_VOL") : _incrementVol;
            }
        }

        public async Task<ItemPropertyDef> IncrementVolAsync()
        {
            return await GetValueAsync
                (_incrementVol, itemType: "TANK",  property: "INCREMENT_VOL");
        }

        public ItemPropertyDef Latitude
        {
            get
            {
                return _latitude = _latitude == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "LATITUDE") : _latitude;
            }
        }

        public async Task<ItemPropertyDef> LatitudeAsync()
        {
            return await GetValueAsync
                (_latitude, itemType: "TANK",  property: "LATITUDE");
        }

        public ItemPropertyDef LegacyId
        {
            get
            {
                return _legacyId = _legacyId == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "LEGACY_ID") : _legacyId;
            }
        }

        public async Task<ItemPropertyDef> LegacyIdAsync()
        {
            return await GetValueAsync
                (_legacyId, itemType: "TANK", property: "LEGACY_ID");
        }

        public ItemPropertyDef Longitude
        {
            get
            {
                return _longitude = _longitude == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "LONGITUDE") : _longitude;
            }
        }

        public async Task<ItemPropertyDef> LongitudeAsync()
        {
            return await GetValueAsync
                (_longitude, itemType: "TANK",  property: "LONGITUDE");
        }

        public ItemPropertyDef Name
        {
            get
            {
                return _name = _name == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "NAME") : _name;
            }
        }

        public async Task<ItemPropertyDef> NameAsync()
        {
            return await GetValueAsync
                (_name, itemType: "TANK", property: "NAME");
        }

        public ItemPropertyDef Product
        {
            get
            {
                return _product = _product == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "PRODUCT") : _product;
            }
        }

        public async Task<ItemPropertyDef> ProductAsync()
        {
            return await GetValueAsync
                (_product, itemType: "TANK", property: "PRODUCT");
        }

        public ItemPropertyDef RoundFactor
        {
            get
            {
                return _roundFactor = _roundFactor == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROUND_FACTOR") : _roundFactor;
            }
        }

        public async Task<ItemPropertyDef> RoundFactorAsync()
        {
            return await GetValueAsync
                (_roundFactor, itemType: "TANK",  property: "ROUND_FACTOR");
        }

        public ItemPropertyDef SealCount
        {
            get
            {
                return _sealCount = _sealCount == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_COUNT") : _sealCount;
            }
        }

        public async Task<ItemPropertyDef> SealCountAsync()
        {
            return await GetValueAsync
                (_sealCount, itemType: "TANK",  property: "SEAL_COUNT");
        }

        /// <summary>
        /// Each of SealPoint1 to SealPoint5 is fetched only when that member itself is read, under
        /// keys "SEAL_POINT_1" to "SEAL_POINT_5". Reading SealCount neither loads them nor limits
        /// which of them can be read.
        /// </summary>
        public ItemPropertyDef SealPoint1
        {
            get
            {
                return _sealPoint1 = _sealPoint1 == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_POINT_1") : _sealPoint1;
            }
        }

        public async Task<ItemPropertyDef> SealPoint1Async()
        {
            return await GetValueAsync
                (_sealPoint1, itemType: "TANK",  property: "SEAL_POINT_1");
        }

        public ItemPropertyDef SealPoint2
        {
            get
            {
                return _sealPoint2 = _sealPoint2 == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_POINT_2") : _sealPoint2;
            }
        }

        public async Task<ItemPropertyDef> SealPoint2Async()
        {
            return await GetValueAsync
                (_sealPoint2, itemType: "TANK",  property: "SEAL_POINT_2");
        }

        public ItemPropertyDef SealPoint3
        {
            get
            {
                return _sealPoint3 = _sealPoint3 == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_POINT_3") : _sealPoint3;
            }
        }

        public async Task<ItemPropertyDef> SealPoint3Async()
        {
            return await GetValueAsync
                (_sealPoint3, itemType: "TANK",  property: "SEAL_POINT_3");
        }

        public ItemPropertyDef SealPoint4
        {
            get
            {
                return _sealPoint4 = _sealPoint4 == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_POINT_4") : _sealPoint4;
            }
        }

        public async Task<ItemPropertyDef> SealPoint4Async()
        {
            return await GetValueAsync
                (_sealPoint4, itemType: "TANK",  property: "SEAL_POINT_4");
        }

        public ItemPropertyDef SealPoint5
        {
            get
            {
                return _sealPoint5 = _sealPoint5 == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SEAL_POINT_5") : _sealPoint5;
            }
        }

        public async Task<ItemPropertyDef> SealPoint5Async()
        {
            return await GetValueAsync
                (_sealPoint5, itemType: "TANK",  property: "SEAL_POINT_5");
        }

        public ItemPropertyDef StrapType
        {
            get
            {
                return _strapType = _strapType == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "STRAP_TYPE") : _strapType;
            }
        }

        public async Task<ItemPropertyDef> StrapTypeAsync()
        {
            return await GetValueAsync
                (_strapType, itemType: "TANK", property: "STRAP_TYPE");
        }

        public ItemPropertyDef TankNo
        {
            get
            {
                return _tankNo = _tankNo == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "TANK_NO") : _tankNo;
            }
        }

        public async Task<ItemPropertyDef> TankNoAsync()
        {
            return await GetValueAsync
                (_tankNo, itemType: "TANK",  property: "TANK_NO");
        }

        public ItemPropertyDef Type
        {
            get
            {
                return _type = _type == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "TYPE") : _type;
            }
        }

        public async Task<ItemPropertyDef> TypeAsync()
        {
            return await GetValueAsync
                (_type, itemType: "TANK", property: "TYPE");
        }

        public ItemPropertyDef VolumeM
        {
            get
            {
                return _volumeM = _volumeM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "VOLUME_M") : _volumeM;
            }
        }

        public async Task<ItemPropertyDef> VolumeMAsync()
        {
            return await GetValueAsync
                (_volumeM, itemType: "TANK",  property: "VOLUME_M");
        }

        public ItemPropertyDef TicketM
        {
            get
            {
                return _ticketM = _ticketM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "TICKET_M") : _ticketM;
            }
        }

        public async Task<ItemPropertyDef> TicketMAsync()
        {
            return await GetValueAsync
                (_ticketM, itemType: "TANK",  property: "TICKET_M");
        }

        public ItemPropertyDef TicketBswM
        {
            get
            {
                return _ticketBswM = _ticketBswM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "TICKET_BSW_M") : _ticketBswM;
            }
        }

        public async Task<ItemPropertyDef> TicketBswMAsync()
        {
            return await GetValueAsync
                (_ticketBswM, itemType: "TANK",  property: "TICKET_BSW_M");
        }

        public ItemPropertyDef TicketVolCorrM
        {
            get
            {
                return _tcktCorrM = _tcktCorrM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "TCKT_VOL_CORR_M") : _tcktCorrM;
            }

        }

        /// <summary>
        /// Shares _tcktCorrM with TicketVolCorrM, so once the getter has filled it, both names
        /// reach the same cached definition.
        /// </summary>
        public async Task<ItemPropertyDef> TicketVolCorrMAsync()
        {
            return await GetValueAsync 
                (_tcktCorrM, itemType: "TANK",  property: "TCKT_VOL_CORR_M");
        }

        public ItemPropertyDef Width
        {
            get
            {
                return _width = _width == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "WIDTH") : _width;
            }
        }

        public async Task<ItemPropertyDef> WidthAsync()
        {
            return await GetValueAsync
                (_width, itemType: "TANK", property: "WIDTH");
        }

        public ItemPropertyDef X
        {
            get
            {
                return _x = _x == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "X") : _x;
            }
        }

        public async Task<ItemPropertyDef> XAsync()
        {
            return await GetValueAsync
                (_x, itemType: "TANK", property: "X");
        }

        public ItemPropertyDef Y
        {
            get
            {
                return _y = _y == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "Y") : _y;
            }
        }

        public async Task<ItemPropertyDef> YAsync()
        {
            return await GetValueAsync
                (_y, itemType: "TANK", property: "Y");
        }

        public ItemPropertyDef ShellTempCorrM
        {
            get
            {
                return _shellTempCorrM = _shellTempCorrM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SHELL_TEMP_CORR") : _shellTempCorrM;
            }
        }

        public async Task<ItemPropertyDef> ShellTempCorrMAsync()
        {
            return await GetValueAsync
                (_shellTempCorrM, itemType: "TANK", property: "SHELL_TEMP_CORR");
        }

        public ItemPropertyDef ShellAreaExpFactor
        {
            get
            {
                return _shellAreaExpFactor = _shellAreaExpFactor == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SHELL_AREA_EXPF") : _shellAreaExpFactor;
            }
        }

        public async Task<ItemPropertyDef> ShellAreaExpFactorAsync()
        {
            return await GetValueAsync
                (_shellAreaExpFactor, itemType: "TANK",  property: "SHELL_AREA_EXPF");
        }

        public ItemPropertyDef ShellReferenceTemp
        {
            get
            {
                return _shellRefTemp = _shellRefTemp == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "SHELL_REF_TEMP") : _shellRefTemp;
            }
        }

        public async Task<ItemPropertyDef> ShellReferenceTempAsync()
        {
            return await GetValueAsync
                (_shellRefTemp, itemType: "TANK", property: "SHELL_REF_TEMP");
        }

        /// <summary>
        /// The key "ROOF_CORR_M" keeps the trailing M, unlike "SHELL_TEMP_CORR" used by
        /// ShellTempCorrM, so key spellings cannot be derived from property names.
        /// </summary>
        public ItemPropertyDef RoofCorrM
        {
            get
            {
                return _roofCorrM = _roofCorrM == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_CORR_M") : _roofCorrM;
            }
        }

        public async Task<ItemPropertyDef> RoofCorrMAsync()
        {
            return await GetValueAsync
                (_roofCorrM, itemType: "TANK", property: "ROOF_CORR_M");
        }

        public ItemPropertyDef RoofWeight
        {
            get
            {
                return _roofWeight = _roofWeight == null ? ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_WEIGHT") : _roofWeight;
            }
        }

        public async Task<ItemPropertyDef> RoofWeightAsync()
        {
            return await GetValueAsync
                (_roofWeight, itemType: "TANK", property: "ROOF_WEIGHT");
        }

        public ItemPropertyDef RoofMinLevel
        {
            get
            {
                // The key is the shortened "ROOF_MIN_LVL".
                return _roofMinLevel =
                    _roofMinLevel == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_MIN_LVL") : _roofMinLevel;
            }
        }

        public async Task<ItemPropertyDef> RoofMinLevelAsync()
        {
            return await GetValueAsync
                (_roofMinLevel, itemType: "TANK", property: "ROOF_MIN_LVL");
        }

        public ItemPropertyDef RoofRefDens
        {
            get
            {
                return _roofRefDens = _roofRefDens == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_REF_DENS") : _roofRefDens;
            }
        }

        public async Task<ItemPropertyDef> RoofRefDensAsync()
        {
            return await GetValueAsync
                (_roofRefDens, itemType: "TANK", property: "ROOF_REF_DENS");
        }

        public ItemPropertyDef RoofCorrVolAboveRefDens
        {
            get
            {
                return _roofCorrVolAboveRefDens = _roofCorrVolAboveRefDens == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_ADJ_ABOVE") : _roofCorrVolAboveRefDens;
            }
        }

        public async Task<ItemPropertyDef> RoofCorrVolAboveRefDensAsync()
        {
            return await GetValueAsync
                (_roofCorrVolAboveRefDens, itemType: "TANK", property: "ROOF_ADJ_ABOVE");
        }

        public ItemPropertyDef RoofCorrVolBelowRefDens
        {
            get
            {
                return _roofCorrVolBelowRefDens = _roofCorrVolBelowRefDens == null ?
                    ItemTypeDefCache.GetPropertyDef("TANK", "ROOF_ADJ_BELOW") : _roofCorrVolBelowRefDens;
            }
        }

        public async Task<ItemPropertyDef> RoofCorrVolBelowRefDensAsync()
        {
            return await GetValueAsync
                (_roofCorrVolBelowRefDens, itemType: "TANK", property: "ROOF_ADJ_BELOW");
        }

        /// <summary>
        /// Used by every property Async method but not by DefAsync. The value parameter receives a
        /// copy of the caller's field reference, so assigning to it here changes only the local;
        /// the fetched definition reaches the caller solely as the return value.
        /// </summary>
        private async Task<ItemPropertyDef> GetValueAsync(ItemPropertyDef value,
            string itemType, string property)
        {
            if (value == null) // if not assigned then get cached and await asynchronously on result
            {
                // ConfigureAwait(false) lets this continuation run without returning to the
                // captured synchronization context. The callers' own awaits do not use it, so they
                // still resume on their context.
                value = await ItemTypeDefCache.GetPropertyDefAsync(itemType, property).ConfigureAwait(false);
            }
            // When the field was null and the async lookup also yields null, this returns null,
            // and the calling Async method passes it straight through.
            return value;
        }
        #endregion The properties PropertyDef and Description (take their data from private class definitions)
    }
}
