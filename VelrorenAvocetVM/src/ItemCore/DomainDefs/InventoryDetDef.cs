/*
 * Gives callers the item definition and the property definitions for inventory detail rows, each
 * fetched from ItemTypeDefCache with ItemTypeId.INVENTORY_DET as the type key. Every public getter
 * uses the same pattern over its own private field: test the field, call the cache only when the
 * field is null, store the result and return it. The getters share no state, so reading a property
 * never loads Def, and no getter has to run before another. All fields are instance fields, so two
 * instances of this class each make their own first cache calls.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Does the same as InventoryDef for detail rows, keyed by ItemTypeId.INVENTORY_DET with
    /// ItemInventoryDetPropertyId constants, and covers a smaller set of fields. Getters load on
    /// first read and keep the result. A null result is fetched again on the next read.
    /// </summary>
    public class InventoryDetDef
    { 
        /// <summary>
        /// Null means not yet loaded. There is no other flag, and no lock guards the first load.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// One backing field per public property. Each is written only by its own getter and stays
        /// null until that getter receives a non-null definition from the cache.
        /// </summary>
        private ItemPropertyDef _bswVolFrac;
        private ItemPropertyDef _createSource;        
        private ItemPropertyDef _description;
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _eventGroupId;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _flwLiqVol;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        private ItemPropertyDef _level;
        private ItemPropertyDef _levelFrac;
        private ItemPropertyDef _levelFracDiv;
        private ItemPropertyDef _levelFt;
        private ItemPropertyDef _levelIn;
        private ItemPropertyDef _period;
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _updateSource;
        private ItemPropertyDef _version;        
        
        /// <summary>
        /// Item-level definition for detail rows, separate from the inventory header definition.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                // Def never reads a property field, and no property getter reads _def, so the item
                // definition and the property definitions load independently of one another.
                if (_def == null)
                {
                    // The item definition is requested by type id alone. The property getters
                    // below pass the same type id plus a property key.
                    _def = ItemTypeDefCache.GetItemDef(ItemTypeId.INVENTORY_DET);
                }
                return _def;
            }
        }

        /// <summary>
        /// Property getters use the detail type id and the detail constant enum. The names overlap
        /// with InventoryDef, but those definitions are different cache entries.
        /// </summary>
        public ItemPropertyDef BswVolFrac
        {
            get
            {
                // Worked case: the first read finds the field null, calls the cache once and
                // stores the result. A second read skips straight to the return without touching
                // the cache.
                if (_bswVolFrac == null)
                {
                    // If two threads make the first read at the same time, both may call the cache
                    // and both may write the field. The write that lands last is the one kept.
                    _bswVolFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.BSW_VOL_FRAC);
                }
                return _bswVolFrac;
            }
        }

        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    // CreateSource and UpdateSource use separate keys and separate fields, so
                    // reading one does not fill the other.
                    _createSource = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.CREATE_SOURCE);
                }
                return _createSource;
            }
        }

        public ItemPropertyDef Description
        {
            get
            {
                if (_description == null)
                {
                    _description = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.DESCRIPTION);
                }
                return _description;
            }
        }

        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    // DbId has its own constant and its own field. It shares no call with RowId or
                    // ItemId, even though the four of them identify a row together.
                    _dbId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.DB_ID);
                }
                return _dbId;
            }
        }

        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    // EndDatetime is cached apart from StartDatetime, so one can already hold a
                    // definition while the other is still null.
                    _endDatetime = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.END_DATETIME);
                }
                return _endDatetime;
            }
        }

        public ItemPropertyDef EventGroupId
        {
            get
            {
                if (_eventGroupId == null)
                {
                    // EventGroupId and EventType are independent lookups. Reading the group id
                    // does not load the event type definition.
                    _eventGroupId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.EVENT_GROUP_ID);
                }
                return _eventGroupId;
            }
        }

        public ItemPropertyDef EventType
        {
            get
            {
                if (_eventType == null)
                {
                    _eventType = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.EVENT_TYPE);
                }
                return _eventType;
            }
        }

        /// <summary>
        /// ItemId, DbId, RowId and Version identify a detail row and are loaded through the same
        /// lazy path.
        /// </summary>
        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.ITEM_ID);
                }
                return _itemId;
            }
        }

        /// <summary>
        /// FlwLiqVol is the only flow volume field on detail rows.
        /// </summary>
        public ItemPropertyDef FlwLiqVol
        {
            get
            {
                if (_flwLiqVol == null)
                {
                    // The key is the detail constant, not the header one. The result comes from
                    // the INVENTORY_DET entry even where InventoryDef has a field with a similar
                    // name.
                    _flwLiqVol = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.FLW_LIQ_VOL);
                }
                return _flwLiqVol;
            }
        }

        public ItemPropertyDef LastUpdtDate
        {
            get
            {
                if (_lastUpdtDate == null)
                {
                    // LastUpdtDate and LastUpdtUser come from two separate cache calls on their
                    // first reads, not from one paired fetch.
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LAST_UPDT_DATE);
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LAST_UPDT_USER);
                }
                return _lastUpdtUser;
            }
        }

        /// <summary>
        /// The Level* getters cover base, Frac, FracDiv, Ft and In. Detail rows have no Pct, Ph or
        /// Sld definitions here.
        /// </summary>
        public ItemPropertyDef Level
        {
            get
            {
                if (_level == null)
                {
                    // Each Level* getter fills only its own field. Reading Level does not load
                    // LevelFt, LevelIn or the fraction fields.
                    _level = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LEVEL);
                }
                return _level;
            }
        }

        public ItemPropertyDef LevelFrac
        {
            get
            {
                if (_levelFrac == null)
                {
                    _levelFrac = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LEVEL_FRAC);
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
                    // Unlike every other getter here, this key is a string literal instead of an
                    // ItemInventoryDetPropertyId member. It must match the name the cache holds
                    // for INVENTORY_DET, and changes to the constants do not reach it.
                    _levelFracDiv = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, "LVL_FRAC_DIV");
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
                    // LevelFt and LevelIn are two distinct definitions. Reading one leaves the
                    // other field null until it is read too.
                    _levelFt = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LEVEL_FT);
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
                    _levelIn = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.LEVEL_IN);
                }
                return _levelIn;
            }
        }

        /// <summary>
        /// Period, StartDatetime and EndDatetime each have their own definition per detail row
        /// type.
        /// </summary>
        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    // Period is cached alone. Reading it loads neither StartDatetime nor
                    // EndDatetime.
                    _period = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.PERIOD);
                }
                return _period;
            }
        }

        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    // RowId is fetched with the detail constant, so it is the detail row's own
                    // identifier definition.
                    _rowId = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.ROW_ID);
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
                    // RowStatus follows the same lazy path. A null result from the cache leaves
                    // the field null for the next read.
                    _rowStatus = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.ROW_STATUS);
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
                    _startDatetime = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.START_DATETIME);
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
                    _updateSource = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.UPDATE_SOURCE);
                }
                return _updateSource;
            }
        }

        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    // To add another detail property, give it a private field and a getter with
                    // this same null check, keyed by an ItemInventoryDetPropertyId member or a
                    // name the cache knows for INVENTORY_DET.
                    _version = ItemTypeDefCache.GetPropertyDef(ItemTypeId.INVENTORY_DET, ItemInventoryDetPropertyId.VERSION);
                }
                return _version;
            }
        }
    }
}
