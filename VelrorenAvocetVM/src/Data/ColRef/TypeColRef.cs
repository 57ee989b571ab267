/*
 * Builds the 15 column references for the type table. It creates one DbColRef per column,
 * registers each with the base container, and passes an optional DataTable to _SetColumnReferences
 * last. There is no caller-supplied prefix: names are either bare or carry the fixed "TYPE_" tag.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
    public class TypeColRef : DbColRefContainer
    {

        public DbColRef type;
        public DbColRef type_class;
        public DbColRef label_id;
        public DbColRef change_interval;
        public DbColRef last_updt_user;
        public DbColRef last_updt_date;
        public DbColRef version;
        public DbColRef db_id;
        public DbColRef row_id;
        public DbColRef layer_name;
        public DbColRef hidden;
        public DbColRef base_type;
        public DbColRef code_list_type;
        public DbColRef is_quick_link;
        public DbColRef prop_tbl_name;

        /// <summary>
        /// CTor for a DataColReferences
        /// </summary>
        /// <param name="isQualified">bool, is given Data Qualified</param>
        public TypeColRef(bool isQualified)
            : this(null, isQualified)
        {
        }

        /// <summary>
        /// Full constructor; the bool-only form forwards a null table and so never reaches
        /// _SetColumnReferences. _PreConstruct runs before any column is created or registered.
        /// </summary>
        public TypeColRef(DataTable dt, bool isQualified)
        {
            _PreConstruct();

            string prefix = string.Empty;
            // Qualified names prepend "TYPE_", so the type column becomes "TYPE_TYPE" and
            // layer_name becomes "TYPE_LAYER_NAME". Unqualified names are the bare suffixes, such
            // as "TYPE".
            if (isQualified)
            {
                prefix = "TYPE_";
            }
            // Each column gets -1 as its second argument; only the name varies.
            type = new DbColRef(prefix + "TYPE", -1);
            type_class = new DbColRef(prefix + "TYPE_CLASS", -1);
            label_id = new DbColRef(prefix + "LABEL_ID", -1);
            change_interval = new DbColRef(prefix + "CHANGE_INTERVAL", -1);
            last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
            last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
            version = new DbColRef(prefix + "VERSION", -1);
            db_id = new DbColRef(prefix + "DB_ID", -1);
            row_id = new DbColRef(prefix + "ROW_ID", -1);
            layer_name = new DbColRef(prefix + "LAYER_NAME", -1);
            hidden = new DbColRef(prefix + "HIDDEN", -1);
            base_type = new DbColRef(prefix + "BASE_TYPE", -1);
            code_list_type = new DbColRef(prefix + "CODE_LIST_TYPE", -1);
            is_quick_link = new DbColRef(prefix + "IS_QUICK_LINK", -1);
            prop_tbl_name = new DbColRef(prefix + "PROP_TBL_NAME", -1);

            // Each of the 15 columns is registered once, in declaration order, after _PreConstruct
            // and before the table step. A new column needs a field, an assignment and a call
            // here.
            _AddColumnToHash(type);
            _AddColumnToHash(type_class);
            _AddColumnToHash(label_id);
            _AddColumnToHash(change_interval);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(version);
            _AddColumnToHash(db_id);
            _AddColumnToHash(row_id);
            _AddColumnToHash(layer_name);
            _AddColumnToHash(hidden);
            _AddColumnToHash(base_type);
            _AddColumnToHash(code_list_type);
            _AddColumnToHash(is_quick_link);
            _AddColumnToHash(prop_tbl_name);

            // A null table skips this step, leaving every column as built above.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }
    }
}
