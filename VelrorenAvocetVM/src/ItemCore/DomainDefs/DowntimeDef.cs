/*
 * Gives read-only, per-instance access to the "DOWNTIME" item definition and 23 of its property
 * definitions from ItemTypeDefCache. Each getter checks its own field and calls the cache with
 * "DOWNTIME" and its property key only while that field is null, then stores the answer and
 * returns the field. The getters share no state and need no call order. A null answer is not kept,
 * so the next read of that getter asks the cache again.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Instances start with all fields null and have no reset. The lookups are reused only while
    /// the same instance is kept; a new instance repeats them.
    /// </summary>
    public class DowntimeDef
    {
        /// <summary>
        /// Null until Def gets a non-null definition from the cache.
        /// </summary>
        private ItemDef _def;
        /// <summary>
        /// Each field below is written only by the getter of matching name and is never cleared.
        /// Once set, it keeps that reference even if the cache would later answer differently.
        /// </summary>
        private ItemPropertyDef _affectGas;
        private ItemPropertyDef _affectOil;
        private ItemPropertyDef _affectWater;
        private ItemPropertyDef _comment;
        private ItemPropertyDef _createSource;
        private ItemPropertyDef _dbId;
        private ItemPropertyDef _downtimeType;
        private ItemPropertyDef _duration;
        private ItemPropertyDef _endDatetime;
        private ItemPropertyDef _eventGroupId;
        private ItemPropertyDef _eventType;
        private ItemPropertyDef _itemId;
        private ItemPropertyDef _lastUpdtDate;
        private ItemPropertyDef _lastUpdtUser;
        private ItemPropertyDef _linkDirection;
        private ItemPropertyDef _pComment;
        private ItemPropertyDef _pDowntimeType;
        private ItemPropertyDef _period;
        private ItemPropertyDef _rowId;
        private ItemPropertyDef _rowStatus;
        private ItemPropertyDef _startDatetime;
        private ItemPropertyDef _updateSource;
        private ItemPropertyDef _version;

        /// <summary>
        /// Uses GetItemDef with the type key only. No property getter here reads Def, so property
        /// lookups never fill _def.
        /// </summary>
        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("DOWNTIME");
                }

                return _def;
            }
        }

        /// <summary>
        /// For example, the first read finds _affectGas null, calls GetPropertyDef("DOWNTIME",
        /// "AFFECT_GAS") and keeps the result; a second read returns that kept reference without a
        /// cache call.
        /// </summary>
        public ItemPropertyDef AffectGas
        {
            get
            {
                if (_affectGas == null)
                {
                    _affectGas = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "AFFECT_GAS");
                }

                return _affectGas;
            }
        }

        public ItemPropertyDef AffectOil
        {
            get
            {
                if (_affectOil == null)
                {
                    _affectOil = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "AFFECT_OIL");
                }

                return _affectOil;
            }
        }

        /// <summary>
        /// AffectGas, AffectOil and AffectWater are three keys with three fields, and each getter
        /// fills only its own.
        /// </summary>
        public ItemPropertyDef AffectWater
        {
            get
            {
                if (_affectWater == null)
                {
                    _affectWater = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "AFFECT_WATER");
                }

                return _affectWater;
            }
        }

        public ItemPropertyDef Comment
        {
            get
            {
                if (_comment == null)
                {
                    _comment = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "COMMENT");
                }

                return _comment;
            }
        }

        public ItemPropertyDef CreateSource
        {
            get
            {
                if (_createSource == null)
                {
                    _createSource = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "CREATE_SOURCE");
                }

                return _createSource;
            }
        }

        public ItemPropertyDef DbId
        {
            get
            {
                if (_dbId == null)
                {
                    _dbId = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "DB_ID");
                }

                return _dbId;
            }
        }

        /// <summary>
        /// Looks up "DOWNTIME_TYPE". PDowntimeType below uses the separate key "P_DOWNTIME_TYPE"
        /// and its own field, so the two never share a cached definition.
        /// </summary>
        public ItemPropertyDef DowntimeType
        {
            get
            {
                if (_downtimeType == null)
                {
                    _downtimeType = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "DOWNTIME_TYPE");
                }

                return _downtimeType;
            }
        }

        /// <summary>
        /// Fetches only the "DURATION" property definition. StartDatetime and EndDatetime are
        /// looked up by their own getters, and nothing here links the three.
        /// </summary>
        public ItemPropertyDef Duration
        {
            get
            {
                if (_duration == null)
                {
                    _duration = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "DURATION");
                }

                return _duration;
            }
        }

        public ItemPropertyDef EndDatetime
        {
            get
            {
                if (_endDatetime == null)
                {
                    _endDatetime = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "END_DATETIME");
                }

                return _endDatetime;
            }
        }

        /// <summary>
        /// Uses the key "EVENT_GROUP_ID", which is separate from "EVENT_TYPE" read by EventType
        /// below.
        /// </summary>
        public ItemPropertyDef EventGroupId
        {
            get
            {
                if (_eventGroupId == null)
                {
                    _eventGroupId = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "EVENT_GROUP_ID");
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
                    _eventType = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "EVENT_TYPE");
                }

                return _eventType;
            }
        }

        public ItemPropertyDef ItemId
        {
            get
            {
                if (_itemId == null)
                {
                    _itemId = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "ITEM_ID");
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
                    _lastUpdtDate = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "LAST_UPDT_DATE");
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
                    _lastUpdtUser = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "LAST_UPDT_USER");
                }

                return _lastUpdtUser;
            }
        }

        /// <summary>
        /// Fetched from the cache under "LINK_DIRECTION" on first read; no other getter in this
        /// class reads it.
        /// </summary>
        public ItemPropertyDef LinkDirection
        {
            get
            {
                if (_linkDirection == null)
                {
                    _linkDirection = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "LINK_DIRECTION");
                }

                return _linkDirection;
            }
        }

        /// <summary>
        /// Pairs by key with Comment above ("P_COMMENT" against "COMMENT"). When copying either
        /// getter, change the field in the test, the assignment and the return together, or one
        /// property would fill or return the other's definition.
        /// </summary>
        public ItemPropertyDef PComment
        {
            get 
            {
                if (_pComment == null)
                {
                    _pComment = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "P_COMMENT");
                }

                return _pComment;
            }
        }

        public ItemPropertyDef PDowntimeType
        {
            get
            {
                if (_pDowntimeType == null)
                {
                    _pDowntimeType = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "P_DOWNTIME_TYPE");
                }

                return _pDowntimeType;
            }
        }

        public ItemPropertyDef Period
        {
            get
            {
                if (_period == null)
                {
                    _period = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "PERIOD");
                }

                return _period;
            }
        }

        /// <summary>
        /// RowId, DbId and ItemId each have their own key and field, so caching one does not fill
        /// the others.
        /// </summary>
        public ItemPropertyDef RowId
        {
            get
            {
                if (_rowId == null)
                {
                    _rowId = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "ROW_ID");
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
                    _rowStatus = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "ROW_STATUS");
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
                    _startDatetime = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "START_DATETIME");
                }

                return _startDatetime;
            }
        }

        /// <summary>
        /// CreateSource and UpdateSource are separate keys and fields; reading one leaves the
        /// other's field null until it is read.
        /// </summary>
        public ItemPropertyDef UpdateSource
        {
            get
            {
                if (_updateSource == null)
                {
                    _updateSource = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "UPDATE_SOURCE");
                }

                return _updateSource;
            }
        }

        /// <summary>
        /// In expressions such as static member calls, the simple name Version binds to this
        /// property inside this class, so code added here that calls a static member of
        /// System.Version must spell out the namespace.
        /// </summary>
        public ItemPropertyDef Version
        {
            get
            {
                if (_version == null)
                {
                    _version = ItemTypeDefCache.GetPropertyDef("DOWNTIME", "VERSION");
                }

                return _version;
            }
        }
        
    }
}
