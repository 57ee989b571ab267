/*
 * Maps roles to per-item read and update rights and answers which rights the current thread's
 * principal has. Load fills a two-level dictionary from a DataTable, role name first and then a
 * key built from item id, type name and property name; GetCrud later walks that dictionary and
 * merges the entries of every role the principal belongs to. Load must run before GetCrud for any
 * role rights to apply, and if no role matches, the caller's default is returned.
 */
using System;
using System.Data;

using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.ItemSecurity
{
    public class ItemSecurityManager
    {
        #region Class Declarations

        /// <summary>
        /// Inner map from the item/type/property key to its Crud for one role.
        /// </summary>
        [Serializable]
        public class CrudLookup : SerializableDictionary<string, Crud>
        {
        }

        #endregion

        #region Private Fields

        /// <summary>
        /// Role name to that role's CrudLookup; starts empty and grows only through Load.
        /// </summary>
        SerializableDictionary<string, CrudLookup> _roleLookup;

        #endregion

        #region Constructor

        public ItemSecurityManager()
        {
            _roleLookup = new SerializableDictionary<string, CrudLookup>();
        }

        #endregion

        #region Private Methods

        private const string _delimiter = "###";

        /// <summary>
        /// A null table leaves the lookup unchanged. A missing column name makes the column lookup
        /// null, so reading Ordinal throws before any row is read.
        /// </summary>
        public void Load(DataTable table)
        {
            if (table != null)
            {
                int roleNameOrdinal = table.Columns["SYS_ROLE_ID_NAME"].Ordinal;
                int itemIdOrdinal = table.Columns["SYS_ITEM_ROLE_ITEM_ID"].Ordinal;
                int typeNameOrdinal = table.Columns["SYS_ITEM_ROLE_TYPE_NAME"].Ordinal;
                int propertyNameOrdinal = table.Columns["SYS_ITEM_ROLE_PROPERTY_NAME"].Ordinal;
                int retrieveOrdinal = table.Columns["SYS_ITEM_ROLE_RETRIEVE"].Ordinal;
                int updateOrdinal = table.Columns["SYS_ITEM_ROLE_UPDATE"].Ordinal;

                foreach (DataRow row in table.Rows)
                {
                    var roleName = row[roleNameOrdinal] as string;
                    var itemId = row[itemIdOrdinal] as string;
                    var typeName = row[typeNameOrdinal] as string;
                    var propertyName = row[propertyNameOrdinal] as string;
                    // The rights are true only when the cell is a string exactly equal to
                    // bool.TrueString ("True"); "true", "1" or DBNull all give false.
                    var canRetrieve = (row[retrieveOrdinal] as string == bool.TrueString);
                    var canUpdate = (row[updateOrdinal] as string == bool.TrueString);

                    var key = _GetKey(itemId, typeName, propertyName);
                    // The first and last constructor arguments are fixed true for every loaded
                    // row; only the middle two come from the table.
                    var crud = new Crud(true, canRetrieve, canUpdate, true);

                    // A later row with the same role and key replaces the earlier entry rather
                    // than merging with it.
                    _AddCrud(roleName, key, crud);
                }
            }
        }

        /// <summary>
        /// Joins the three parts with "###"; string.Concat treats a null part as empty, so item
        /// "A", type "T", property null gives "A###T###".
        /// </summary>
        private string _GetKey(string itemId, string typeName, string propertyName)
        {
            return string.Concat(itemId, _delimiter, typeName, _delimiter, propertyName);
        }

        private void _AddCrud(string roleName, string key, Crud crud)
        {
            CrudLookup itemLookup;
            if (!_roleLookup.TryGetValue(roleName, out itemLookup))
            {
                itemLookup = new CrudLookup();
                _roleLookup[roleName] = itemLookup;
            }

            itemLookup[key] = crud;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Starts from an all-false Crud and combines with | each entry found under a role the
        /// principal is in, so several roles are merged. For example, if one role has an entry for
        /// the key and another does not, only the first contributes. The default is returned only
        /// when no role had an entry for the key.
        /// </summary>
        public Crud GetCrud(string itemId, string typeName, string propertyName, Crud defaultCrud)
        {
            bool hasRoleCrud = false;
            Crud roleCrud = null;
            Crud crud = new Crud(false, false, false, false);
            var key = _GetKey(itemId, typeName, propertyName);
            string roleName;

            foreach (string roleId in _roleLookup.Keys)
            {
                roleName = roleId;
                if (ThreadUtils.CurrentPrincipal.IsInRole(roleName))
                {
                    CrudLookup roleItemLookup;
                    if (_roleLookup.TryGetValue(roleName, out roleItemLookup))
                    {
                        Crud itemCrud;
                        if (roleItemLookup.TryGetValue(key, out itemCrud))
                        {
                            hasRoleCrud = true;
                            crud |= itemCrud;
                        }
                    }
                }
            }

            if (hasRoleCrud)
            {
                roleCrud = crud;
            }
            else
            {
                roleCrud = defaultCrud;
            }
            return roleCrud;
        }

        #endregion
    }
}
