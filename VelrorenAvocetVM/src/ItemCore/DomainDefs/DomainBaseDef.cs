
/*
 * Exposes the "DOMAIN_BASE" item definition and its "DATA_STATUS" property definition. Each is
 * fetched from ItemTypeDefCache on first read and kept in a field, so later reads on the same
 * instance skip the lookup.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    public class DomainBaseDef
    {
        private ItemDef _def;
        private ItemPropertyDef _dataStatus;

        public ItemDef Def
        {
            get
            {
                if (_def == null)
                {
                    _def = ItemTypeDefCache.GetItemDef("DOMAIN_BASE");
                }

                return _def;
            }
        }

        public ItemPropertyDef DataStatus
        {
            get
            {
                if (_dataStatus == null)
                {
                    _dataStatus = ItemTypeDefCache.GetPropertyDef("DOMAIN_BASE", "DATA_STATUS");
                }

                return _dataStatus;
            }
        }
    }
}
