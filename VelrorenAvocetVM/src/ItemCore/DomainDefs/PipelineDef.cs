/*
 * Gives typed access to the definition of the PIPELINE item type and to each of its named
 * properties, fetched from ItemTypeDefCache by string key. Every getter follows one pattern: on
 * first read it asks the cache, stores the result in a private field, and on later reads returns
 * the stored object without calling the cache again. The stored objects belong to the instance, so
 * two PipelineDef objects each make their own lookups. No getter depends on another, so properties
 * can be read in any order, and Def need not be read first.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Has no constructor logic, so creating an instance costs nothing until a property is read.
    /// </summary>
    public class PipelineDef
    {
        /// <summary>
        /// Codes of the PRODUCT property that have no entry in CodeValueEnums.Product.
        /// </summary>
        public static class ProductValues
        {
            /// <summary>
            /// Because this is a const, its text is copied into any calling assembly at compile
            /// time, so changing it here needs those callers rebuilt before they see the new value.
            /// </summary>
            public const string NONE = "NONE";
        }

        /// <summary>
        /// Goes through GetItemDef with only the type key, not GetPropertyDef, so the result is the
        /// type-level definition rather than one field of it.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // The null test doubles as the "not yet fetched" flag: if the cache itself returns
                // null, null is stored, and the next read calls the cache again.
                if (_def == null)
                {
                    // This type key must equal the one passed in every GetPropertyDef call below,
                    // and all of them use PIPELINE.
                    _def = ItemTypeDefCache.GetItemDef("PIPELINE");
                }
                return _def;
            }
        }
        /// <summary>
        /// Every property getter below repeats this shape with the pair ("PIPELINE", key). The key
        /// literal is passed through unchecked, so it has to match the stored definition's text
        /// exactly.
        /// </summary>
        public ItemPropertyDef AccId
        {
            get
            {
                if (_accId == null)
                {
                    _accId = ItemTypeDefCache.GetPropertyDef("PIPELINE", "ACC_ID");
                }
                return _accId;
            }
        }
        public ItemPropertyDef Active
        {
            get
            {
                if (_active == null)
                {
                    _active = ItemTypeDefCache.GetPropertyDef("PIPELINE", "ACTIVE");
                }
                return _active;
            }
        }
        public ItemPropertyDef DefLiqDens
        {
            get
            {
                if (_defLiqDens == null)
                {
                    _defLiqDens = ItemTypeDefCache.GetPropertyDef("PIPELINE", "DEF_LIQ_DENS");
                }
                return _defLiqDens;
            }
        }
        public ItemPropertyDef DefVolBsw
        {
            get
            {
                if (_defVolBsw == null)
                {
                    _defVolBsw = ItemTypeDefCache.GetPropertyDef("PIPELINE", "DEF_VOL_BSW");
                }
                return _defVolBsw;
            }
        }
        public ItemPropertyDef DensityM
        {
            get
            {
                if (_densityM == null)
                {
                    _densityM = ItemTypeDefCache.GetPropertyDef("PIPELINE", "DENSITY_M");
                }
                return _densityM;
            }
        }
        public ItemPropertyDef FdcId
        {
            get
            {
                if (_fdcId == null)
                {
                    _fdcId = ItemTypeDefCache.GetPropertyDef("PIPELINE", "FDC_ID");
                }
                return _fdcId;
            }
        }
        public ItemPropertyDef Capacity
        {
            get
            {
                if (_capacity == null)
                {
                    _capacity = ItemTypeDefCache.GetPropertyDef("PIPELINE", "CAPACITY");
                }
                return _capacity;
            }
        }
        /// <summary>
        /// Unlike the other getters, whose names mirror their keys, this name drops the _CD suffix
        /// of CAPACITY_UOM_CD, so searching for the key text will not find this property name.
        /// </summary>
        public ItemPropertyDef CapacityUOM
        {
            get
            {
                if (_capacityUOM == null)
                {
                    _capacityUOM = ItemTypeDefCache.GetPropertyDef("PIPELINE", "CAPACITY_UOM_CD");
                }
                return _capacityUOM;
            }
        }
        public ItemPropertyDef GasVolCorrM
        {
            get
            {
                if (_gasVolCorrM == null)
                {
                    _gasVolCorrM = ItemTypeDefCache.GetPropertyDef("PIPELINE", "GAS_VOL_CORR_M");
                }
                return _gasVolCorrM;
            }
        }
        public ItemPropertyDef InsideDiam
        {
            get
            {
                if (_insideDiam == null)
                {
                    _insideDiam = ItemTypeDefCache.GetPropertyDef("PIPELINE", "INSIDE_DIAM");
                }
                return _insideDiam;
            }
        }
        public ItemPropertyDef Length
        {
            get
            {
                if (_length == null)
                {
                    _length = ItemTypeDefCache.GetPropertyDef("PIPELINE", "LENGTH");
                }
                return _length;
            }
        }
        public ItemPropertyDef Latitude
        {
            get
            {
                if (_latitude == null)
                {
                    _latitude = ItemTypeDefCache.GetPropertyDef("PIPELINE", "LATITUDE");
                }
                return _latitude;
            }
        }
        public ItemPropertyDef LegacyId
        {
            get
            {
                if (_legacyId == null)
                {
                    _legacyId = ItemTypeDefCache.GetPropertyDef("PIPELINE", "LEGACY_ID");
                }
                return _legacyId;
            }
        }
        public ItemPropertyDef LiqVolCorrM
        {
            get
            {
                if (_liqVolCorrM == null)
                {
                    _liqVolCorrM = ItemTypeDefCache.GetPropertyDef("PIPELINE", "LIQ_VOL_CORR_M");
                }
                return _liqVolCorrM;
            }
        }
        public ItemPropertyDef Longitude
        {
            get
            {
                if (_longitude == null)
                {
                    _longitude = ItemTypeDefCache.GetPropertyDef("PIPELINE", "LONGITUDE");
                }
                return _longitude;
            }
        }
        /// <summary>
        /// The key NAME is also fetched by ProcessDefDef, but under the type PROCESS_DEF, so the
        /// two objects come from separate lookups.
        /// </summary>
        public ItemPropertyDef Name
        {
            get
            {
                if (_name == null)
                {
                    _name = ItemTypeDefCache.GetPropertyDef("PIPELINE", "NAME");
                }
                return _name;
            }
        }
        public ItemPropertyDef OutsideDiam
        {
            get
            {
                if (_outsideDiam == null)
                {
                    _outsideDiam = ItemTypeDefCache.GetPropertyDef("PIPELINE", "OUTSIDE_DIAM");
                }
                return _outsideDiam;
            }
        }
        /// <summary>
        /// Returns the PRODUCT property's definition only. The NONE code in ProductValues belongs
        /// to the values stored under this key, not to this object.
        /// </summary>
        public ItemPropertyDef Product
        {
            get
            {
                if (_product == null)
                {
                    _product = ItemTypeDefCache.GetPropertyDef("PIPELINE", "PRODUCT");
                }
                return _product;
            }
        }
        public ItemPropertyDef StdPress
        {
            get
            {
                if (_stdPress == null)
                {
                    _stdPress = ItemTypeDefCache.GetPropertyDef("PIPELINE", "STD_PRESS");
                }
                return _stdPress;
            }
        }
        public ItemPropertyDef StdTemp
        {
            get
            {
                if (_stdTemp == null)
                {
                    _stdTemp = ItemTypeDefCache.GetPropertyDef("PIPELINE", "STD_TEMP");
                }
                return _stdTemp;
            }
        }
        public ItemPropertyDef WallThickness
        {
            get
            {
                if (_wallThickness == null)
                {
                    _wallThickness = ItemTypeDefCache.GetPropertyDef("PIPELINE", "WALL_THICKNESS");
                }
                return _wallThickness;
            }
        }
        public ItemPropertyDef Width
        {
            get
            {
                if (_width == null)
                {
                    _width = ItemTypeDefCache.GetPropertyDef("PIPELINE", "WIDTH");
                }
                return _width;
            }
        }
        /// <summary>
        /// Fetched under the key "X" of PIPELINE, alongside Y. Latitude and Longitude have their
        /// own keys and fields and are not filled by reading X or Y.
        /// </summary>
        public ItemPropertyDef X
        {
            get
            {
                if (_x == null)
                {
                    _x = ItemTypeDefCache.GetPropertyDef("PIPELINE", "X");
                }
                return _x;
            }
        }
        public ItemPropertyDef Y
        {
            get
            {
                if (_y == null)
                {
                    _y = ItemTypeDefCache.GetPropertyDef("PIPELINE", "Y");
                }
                return _y;
            }
        }
        /// <summary>
        /// Backing fields start as null, and that is what each getter tests to decide whether to
        /// call the cache. Only a field's own getter writes it, so once it holds a non-null object
        /// the field keeps it for the life of the instance.
        /// </summary>
        private ItemDef _def=null;
        private ItemPropertyDef _accId = null;
        private ItemPropertyDef _active = null;
        private ItemPropertyDef _defLiqDens = null;
        private ItemPropertyDef _defVolBsw = null;
        private ItemPropertyDef _densityM = null;
        private ItemPropertyDef _fdcId = null;
        private ItemPropertyDef _capacity = null;
        private ItemPropertyDef _capacityUOM = null;
        private ItemPropertyDef _gasVolCorrM = null;
        private ItemPropertyDef _insideDiam = null;
        private ItemPropertyDef _length = null;
        private ItemPropertyDef _latitude = null;
        private ItemPropertyDef _legacyId = null;
        private ItemPropertyDef _liqVolCorrM = null;
        private ItemPropertyDef _longitude = null;
        private ItemPropertyDef _name = null;
        private ItemPropertyDef _outsideDiam = null;
        private ItemPropertyDef _product = null;
        private ItemPropertyDef _stdPress = null;
        private ItemPropertyDef _stdTemp = null;
        private ItemPropertyDef _wallThickness = null;
        private ItemPropertyDef _width = null;
        private ItemPropertyDef _x = null;
        /// <summary>
        /// Each field pairs with exactly one getter. Adding a property means adding both the field
        /// and the getter, with the getter's exact key literal.
        /// </summary>
        private ItemPropertyDef _y = null;
    }
}
