/*
 * Builds the 19 column references for the type link table: the link type, its from, to and
 * collection type columns, and the update, version and id columns it shares with TypeColRef. The
 * constructor creates one DbColRef per column and registers each with the base container through
 * _AddColumnToHash. It passes a DataTable to _SetColumnReferences only when one is given. The
 * bool-only constructor forwards null and ends after registration.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
    public class TypeLinkColRef : DbColRefContainer
    {
        public DbColRef type;
        public DbColRef from_type;
        public DbColRef from_type_class;
        public DbColRef from_cardinality;
        public DbColRef to_type;
        public DbColRef to_type_class;
        public DbColRef to_cardinality;
        public DbColRef coll_type;
        public DbColRef coll_type_class;
        public DbColRef system;
        public DbColRef mandatory;
        public DbColRef relation_edit_class;
        public DbColRef last_updt_user;
        public DbColRef last_updt_date;
        public DbColRef version;
        public DbColRef db_id;
        public DbColRef row_id;
        public DbColRef layer_name;
        public DbColRef hidden;

        /// <summary>
        /// Ctor for a ColumnReference
        /// </summary>
        /// <param name="isQualified">bool, to ask if the object is Qualified</param>
        public TypeLinkColRef(bool isQualified)
            : this(null, isQualified)
        {

        }

        /// <summary>
        /// Ctor for a ColumnReference with given DataTable as parameter
        /// </summary>
        /// <param name="dt">Given datatable to initialize </param>
        /// <param name="isQualified">bool, is is Qualified</param>
        public TypeLinkColRef(DataTable dt, bool isQualified)
        {
            // Runs before any column is created or registered, so it must remain first.
            _PreConstruct();

            string prefix = string.Empty;
            // Qualified mode prepends "TYPE_LINK_", so from_type becomes "TYPE_LINK_FROM_TYPE" and
            // type becomes "TYPE_LINK_TYPE". Otherwise the bare suffix such as "FROM_TYPE" is
            // used. There is no caller-supplied prefix in this class.
            if (isQualified)
            {
                prefix = "TYPE_LINK_";
            }
            // Every column gets -1 as its second argument; the columns differ only by name.
            type = new DbColRef(prefix + "TYPE", -1);
            from_type = new DbColRef(prefix + "FROM_TYPE", -1);
            from_type_class = new DbColRef(prefix + "FROM_TYPE_CLASS", -1);
            from_cardinality = new DbColRef(prefix + "FROM_CARDINALITY", -1);
            to_type = new DbColRef(prefix + "TO_TYPE", -1);
            to_type_class = new DbColRef(prefix + "TO_TYPE_CLASS", -1);
            to_cardinality = new DbColRef(prefix + "TO_CARDINALITY", -1);
            coll_type = new DbColRef(prefix + "COLL_TYPE", -1);
            coll_type_class = new DbColRef(prefix + "COLL_TYPE_CLASS", -1);
            system = new DbColRef(prefix + "SYSTEM", -1);
            mandatory = new DbColRef(prefix + "MANDATORY", -1);
            relation_edit_class = new DbColRef(prefix + "RELATION_EDIT_CLASS", -1);
            last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
            last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
            version = new DbColRef(prefix + "VERSION", -1);
            db_id = new DbColRef(prefix + "DB_ID", -1);
            row_id = new DbColRef(prefix + "ROW_ID", -1);
            layer_name = new DbColRef(prefix + "LAYER_NAME", -1);
            hidden = new DbColRef(prefix + "HIDDEN", -1);

            // Each of the 19 columns is registered exactly once, in declaration order. A column
            // added above also needs a call here.
            _AddColumnToHash(type);
            _AddColumnToHash(from_type);
            _AddColumnToHash(from_type_class);
            _AddColumnToHash(from_cardinality);
            _AddColumnToHash(to_type);
            _AddColumnToHash(to_type_class);
            _AddColumnToHash(to_cardinality);
            _AddColumnToHash(coll_type);
            _AddColumnToHash(coll_type_class);
            _AddColumnToHash(system);
            _AddColumnToHash(mandatory);
            _AddColumnToHash(relation_edit_class);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(version);
            _AddColumnToHash(db_id);
            _AddColumnToHash(row_id);
            _AddColumnToHash(layer_name);
            _AddColumnToHash(hidden);

            // A null table skips this step, so the columns keep only the names and -1 set above.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }
    }
}
