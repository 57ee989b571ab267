/*
 * Upper-case database table names for item core storage, grouped by family: type metadata, code
 * and resource lists, item blobs, items with their properties and links, versions, events, and log
 * rows.
 */
namespace Velroren.AvocetVM.Enums.ItemCore
{
    public class ItemCoreTables
    {
        /// <summary>
        /// Each metadata table from TypeRef through ResourceList has a matching _LAYER table, e.g.
        /// TYPE_REF and TYPE_REF_LAYER.
        /// </summary>
        public const string TypeRef = "TYPE_REF";
        public const string TypeRefLayer = "TYPE_REF_LAYER";
        public const string TypeProperty = "TYPE_PROPERTY";
        public const string TypePropertyLayer = "TYPE_PROPERTY_LAYER";
        public const string TypeLink = "TYPE_LINK";
        public const string TypeLinkLayer = "TYPE_LINK_LAYER";
        public const string Type = "TYPE";
        public const string TypeLayer = "TYPE_LAYER";
        public const string Layer = "LAYER";
        public const string TypeAudit = "TYPE_AUDIT";
        public const string CodeList = "CODE_LIST";
        public const string CodeListLayer = "CODE_LIST_LAYER";
        public const string ResourceList = "RESOURCE_LIST";
        public const string ResourceListLayer = "RESOURCE_LIST_LAYER";
        public const string ItemBlob = "ITEM_BLOB";
        public const string ItemBlobStore = "ITEM_BLOB_STORE";
        public const string Item = "ITEM";
        public const string ItemProperty = "ITEM_PROPERTY";
        public const string ItemLink = "ITEM_LINK";
        public const string ItemLinkProperty = "ITEM_LINK_PROPERTY";
        public const string ItemVersion = "ITEM_VERSION";
        /// <summary>
        /// ItemEvent has extension tables named Ext, DblExt, TrplExt and QuadExt, plus value,
        /// reference and link variants.
        /// </summary>
        public const string ItemEvent = "ITEM_EVENT";
        public const string ItemEventExt = "ITEM_EVENT_EXT";
        public const string ItemEventDblExt = "ITEM_EVENT_DBL_EXT";
        public const string ItemEventTrplExt = "ITEM_EVENT_TRPL_EXT";
        public const string ItemEventQuadExt = "ITEM_EVENT_QUAD_EXT";
        public const string ItemEventVal = "ITEM_EVENT_VAL";
        public const string ItemEventWithRef = "ITEM_EVENT_WITH_REF";
        public const string ItemEventLink = "ITEM_EVENT_LINK";
        /// <summary>
        /// Log row tables, split into items, links and transactions, plus an archival table.
        /// </summary>
        public const string LogRows = "LOG_ROWS";
        public const string LogRowsItems = "LOG_ROWS_ITEMS";
        public const string LogRowsLinks = "LOG_ROWS_LINKS";
        public const string LogRowsTransactions = "LOG_ROWS_TRANSACTIONS";
        public const string ArchivalLogRows = "ARCHIVAL_LOG_ROWS";
        public const string DateInfo = "DATE_INFO";
        public const string DbId = "DB_ID";
        public const string Version = "VERSION";
    }
}
