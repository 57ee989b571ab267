/*
 * Gives lazy access to the ItemTypeDefCache definitions of the fixed NET_CONNECTOR type. It
 * exposes the item definition and nine property definitions, each fetched on first read and then
 * kept in a private field. The class declares no constructor, so it has the default public one and
 * does no validation. Every lookup passes the literal NET_CONNECTOR.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    public class NetConnectorDef
    {
        #region ItemDef
        /// <summary>
        /// Stays null until Def is first read. A null from GetItemDef leaves it null, so the next
        /// read asks the cache again.
        /// </summary>
        private ItemDef _def;
        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("NET_CONNECTOR");
                }
                return _def;
            }
        }
        #endregion

        #region ItemPropertyDef - BAL_DISP_TYPE
        private ItemPropertyDef _balDispType;
        public ItemPropertyDef BalDispType
        {
            get
            {
                if (_balDispType == null)
                {
                    _balDispType = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "BAL_DISP_TYPE");
                }
                return _balDispType;
            }
        }
        #endregion

        #region ItemPropertyDef - BAL_OWN_METHOD
        /// <summary>
        /// BAL_OWN_ and BAL_TOT_ each come as a METHOD key and a VALUE key. The four are cached
        /// separately, and none is read in terms of another.
        /// </summary>
        private ItemPropertyDef _balOwnMethod;
        public ItemPropertyDef BalOwnMethod
        {
            get
            {
                if (_balOwnMethod == null)
                {
                    _balOwnMethod = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "BAL_OWN_METHOD");
                }
                return _balOwnMethod;
            }
        }
        #endregion

        #region ItemPropertyDef - BAL_OWN_VALUE
        private ItemPropertyDef _balOwnValue;
        public ItemPropertyDef BalOwnValue
        {
            get
            {
                if (_balOwnValue == null)
                {
                    _balOwnValue = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "BAL_OWN_VALUE");
                }
                return _balOwnValue;
            }
        }
        #endregion

        #region ItemPropertyDef - BAL_TOT_METHOD
        private ItemPropertyDef _balTotMethod;
        public ItemPropertyDef BalTotMethod
        {
            get
            {
                if (_balTotMethod == null)
                {
                    _balTotMethod = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "BAL_TOT_METHOD");
                }
                return _balTotMethod;
            }
        }
        #endregion

        #region ItemPropertyDef - BAL_TOT_VALUE
        private ItemPropertyDef _balTotValue;
        public ItemPropertyDef BalTotValue
        {
            get
            {
                if (_balTotValue == null)
                {
                    _balTotValue = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "BAL_TOT_VALUE");
                }
                return _balTotValue;
            }
        }
        #endregion

        #region ItemPropertyDef - IN_PRIORITY
        /// <summary>
        /// IN_PRIORITY and OUT_PRIORITY are separate keys; this class fetches their definitions but
        /// compares nothing.
        /// </summary>
        private ItemPropertyDef _inPriority;
        public ItemPropertyDef InPriority
        {
            get
            {
                if (_inPriority == null)
                {
                    _inPriority = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "IN_PRIORITY");
                }
                return _inPriority;
            }
        }
        #endregion

        #region ItemPropertyDef - OUT_PRIORITY
        private ItemPropertyDef _outPriority;
        public ItemPropertyDef OutPriority
        {
            get
            {
                if (_outPriority == null)
                {
                    _outPriority = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "OUT_PRIORITY");
                }
                return _outPriority;
            }
        }
        #endregion

        #region ItemPropertyDef - PRODUCT
        private ItemPropertyDef _product;
        public ItemPropertyDef Product
        {
            get
            {
                if (_product == null)
                {
                    _product = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "PRODUCT");
                }
                return _product;
            }
        }
        #endregion

        #region ItemPropertyDef - SAVE_ITEM_FLOW
        /// <summary>
        /// The field and property are named SaveItemFlowData, but the key sent is SAVE_ITEM_FLOW.
        /// The string, not the C# name, decides which definition the cache returns.
        /// </summary>
        private ItemPropertyDef _saveItemFlowData;
        public ItemPropertyDef SaveItemFlowData
        {
            get
            {
                if (_saveItemFlowData == null)
                {
                    _saveItemFlowData = ItemTypeDefCache.GetPropertyDef("NET_CONNECTOR", "SAVE_ITEM_FLOW");
                }
                return _saveItemFlowData;
            }
        }
        #endregion
    }
}
