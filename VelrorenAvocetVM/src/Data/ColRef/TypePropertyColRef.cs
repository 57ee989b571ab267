/*
 * Builds the 33 column references for the type property table: a property's definition columns,
 * the update, version and id columns shared with TypeColRef, and the prop_grp and layer_name
 * columns. The constructor creates one DbColRef per column and registers each with the base
 * container through _AddColumnToHash. Only then, and only for a non-null DataTable, does it call
 * _SetColumnReferences. The bool-only constructor forwards a null table and stops after
 * registration.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
    public class TypePropertyColRef : DbColRefContainer
    {
        /// <summary>
        /// These 26 fields describe a property, from its type and name through def_accum_func. The
        /// constructor assigns and registers them first, in this order.
        /// </summary>
        public DbColRef type;
        public DbColRef property_name;
        public DbColRef prop_grp_prnt;
        public DbColRef label_id;
        public DbColRef column_name;
        public DbColRef property_type;
        public DbColRef property_class;
        public DbColRef unicode;
        public DbColRef code_list;
        public DbColRef code_list_fltr;
        public DbColRef code_list_lvl;
        public DbColRef allow_multi_edit;
        public DbColRef parent_cl_prop;
        public DbColRef prop_unique;
        public DbColRef value_filter;
        public DbColRef ui_edit_class;
        public DbColRef sort_order;
        public DbColRef mandatory;
        public DbColRef hidden;
        public DbColRef is_key;
        public DbColRef length;
        public DbColRef decimals;
        public DbColRef uom;
        public DbColRef change_interval;
        public DbColRef default_value;
        public DbColRef def_accum_func;

        /// <summary>
        /// These are the same five columns that TypeColRef and TypeLinkColRef also declare: last
        /// update user and date, version, db_id and row_id.
        /// </summary>
        public DbColRef last_updt_user;
        public DbColRef last_updt_date;
        public DbColRef version;
        public DbColRef db_id;
        public DbColRef row_id;

        /// <summary>
        /// Declared after the shared columns, and also assigned and registered last. New columns
        /// can follow the same pattern.
        /// </summary>
        public DbColRef prop_grp;
        public DbColRef layer_name;

        /// <summary>
        /// Ctor for a ColumnReference
        /// </summary>
        /// <param name="isQualified">bool, to ask if the object is Qualified</param>
        public TypePropertyColRef(bool isQualified)
            : this(null, isQualified)
        {

        }

        /// <summary>
        /// Ctor for a ColumnReference with given DataTable as parameter
        /// </summary>
        /// <param name="dt">Given datatable to initialize </param>
        /// <param name="isQualified">bool, is is Qualified</param>
        public TypePropertyColRef(DataTable dt, bool isQualified)
        {
            // Runs before any column is created or registered; it must stay first.
            _PreConstruct();

            string prefix = string.Empty;
            // Qualified mode prepends "TYPE_PROPERTY_", so property_name becomes
            // "TYPE_PROPERTY_PROPERTY_NAME" and type becomes "TYPE_PROPERTY_TYPE". Unqualified
            // names are the bare suffixes. There is no caller-supplied prefix.
            if (isQualified)
            {
                prefix = "TYPE_PROPERTY_";
            }
            // Each column gets -1 as its second argument; the columns differ only by name.
            type = new DbColRef(prefix + "TYPE", -1);
            property_name = new DbColRef(prefix + "PROPERTY_NAME", -1);
            prop_grp_prnt = new DbColRef(prefix + "PROP_GRP_PRNT", -1);
            label_id = new DbColRef(prefix + "LABEL_ID", -1);
            column_name = new DbColRef(prefix + "COLUMN_NAME", -1);
            property_type = new DbColRef(prefix + "PROPERTY_TYPE", -1);
            property_class = new DbColRef(prefix + "PROPERTY_CLASS", -1);
            unicode = new DbColRef(prefix + "UNICODE", -1);
            code_list = new DbColRef(prefix + "CODE_LIST", -1);
            code_list_fltr = new DbColRef(prefix + "CODE_LIST_FLTR", -1);
            code_list_lvl = new DbColRef(prefix + "CODE_LIST_LVL", -1);
            allow_multi_edit = new DbColRef(prefix + "ALLOW_MULTI_EDIT", -1);
            parent_cl_prop = new DbColRef(prefix + "PARENT_CL_PROP", -1);
            prop_unique = new DbColRef(prefix + "PROP_UNIQUE", -1);
            value_filter = new DbColRef(prefix + "VALUE_FILTER", -1);
            ui_edit_class = new DbColRef(prefix + "UI_EDIT_CLASS", -1);
            sort_order = new DbColRef(prefix + "SORT_ORDER", -1);
            mandatory = new DbColRef(prefix + "MANDATORY", -1);
            hidden = new DbColRef(prefix + "HIDDEN", -1);
            is_key = new DbColRef(prefix + "IS_KEY", -1);
            length = new DbColRef(prefix + "LENGTH", -1);
            decimals = new DbColRef(prefix + "DECIMALS", -1);
            uom = new DbColRef(prefix + "UOM", -1);
            change_interval = new DbColRef(prefix + "CHANGE_INTERVAL", -1);
            default_value = new DbColRef(prefix + "DEFAULT_VALUE", -1);
            def_accum_func = new DbColRef(prefix + "DEF_ACCUM_FUNC", -1);
            last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
            last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
            version = new DbColRef(prefix + "VERSION", -1);
            db_id = new DbColRef(prefix + "DB_ID", -1);
            row_id = new DbColRef(prefix + "ROW_ID", -1);
            prop_grp = new DbColRef(prefix + "PROP_GRP", -1);
            layer_name = new DbColRef(prefix + "LAYER_NAME", -1);

            // Each of the 33 columns is registered exactly once, in assignment order, after
            // _PreConstruct and before the table step.
            _AddColumnToHash(type);
            _AddColumnToHash(property_name);
            _AddColumnToHash(prop_grp_prnt);
            _AddColumnToHash(label_id);
            _AddColumnToHash(column_name);
            _AddColumnToHash(property_type);
            _AddColumnToHash(property_class);
            _AddColumnToHash(unicode);
            _AddColumnToHash(code_list);
            _AddColumnToHash(code_list_fltr);
            _AddColumnToHash(code_list_lvl);
            _AddColumnToHash(allow_multi_edit);
            _AddColumnToHash(parent_cl_prop);
            _AddColumnToHash(prop_unique);
            _AddColumnToHash(value_filter);
            _AddColumnToHash(ui_edit_class);
            _AddColumnToHash(sort_order);
            _AddColumnToHash(mandatory);
            _AddColumnToHash(hidden);
            _AddColumnToHash(is_key);
            _AddColumnToHash(length);
            _AddColumnToHash(decimals);
            _AddColumnToHash(uom);
            _AddColumnToHash(change_interval);
            _AddColumnToHash(default_value);
            _AddColumnToHash(def_accum_func);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(version);
            _AddColumnToHash(db_id);
            _AddColumnToHash(row_id);
            _AddColumnToHash(prop_grp);
            _AddColumnToHash(layer_name);

            // A null table skips this step, leaving every column with only its name and -1.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }
    }
}
