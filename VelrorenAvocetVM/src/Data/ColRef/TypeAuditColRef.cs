using System;
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// Column references for the type audit table. The prefix rules match the monthly totals
    /// references, using "TYPE_AUDIT_" as the table part.
    /// </summary>
    public class TypeAuditColRef : DbColRefContainer
    {
        public DbColRef type;
        public DbColRef row_status;
        public DbColRef last_updt_user;
        public DbColRef last_updt_date;
        public DbColRef version;
        public DbColRef db_id;
        public DbColRef row_id;
        public DbColRef status;
        public DbColRef rev_grp_id;
        private string _prefix;

        /// <summary>
        /// CTor for a Column  Reference with isQualified and prefix
        /// </summary>
        /// <param name="isQualified">bool, is the table Qualified</param>
        /// <param name="prefix">String, Prefix to be provided</param>
        public TypeAuditColRef(bool isQualified, string prefix)
            : this(null, isQualified, prefix)
        {
        }


        /// <summary>
        /// CTor for a Column  Reference with Datatable
        /// </summary>
        /// <param name="table">Given Datatable to intialize</param>
        public TypeAuditColRef(DataTable table)
            : this(table, false, string.Empty)
        {

        }

        /// <summary>
        /// CTor for a ColumnRef with Datatable, prefix and qualified
        /// </summary>
        /// <param name="dt">Given Datatable to intialize</param>
        /// <param name="isQualified">bool, is the table Qualified</param>
        /// <param name="prefix">String, Prefix to be provided</param>
        public TypeAuditColRef(
            DataTable dt,
            bool isQualified,
            string prefix
            )
        {
            // Must run before the references below are registered.
            _PreConstruct();

            // With isQualified and prefix "A.", names become "A.TYPE_AUDIT_TYPE". A null prefix is
            // treated as empty.
            if (isQualified)
            {
                _prefix = (prefix ?? String.Empty) + "TYPE_AUDIT_";
            }
            else
            {
                _prefix = prefix ?? String.Empty;
            }

            type = new DbColRef(_prefix + "TYPE", -1);
            row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
            last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
            last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
            version = new DbColRef(_prefix + "VERSION", -1);
            db_id = new DbColRef(_prefix + "DB_ID", -1);
            row_id = new DbColRef(_prefix + "ROW_ID", -1);
            status = new DbColRef(_prefix + "STATUS", -1);
            rev_grp_id = new DbColRef(_prefix + "REV_GRP_ID", -1);

            _AddColumnToHash(type);
            _AddColumnToHash(row_status);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(version);
            _AddColumnToHash(db_id);
            _AddColumnToHash(row_id);
            _AddColumnToHash(status);
            _AddColumnToHash(rev_grp_id);

            // Bind only after all nine columns are registered.
            if (dt != null)
            {
                _SetColumnReferences(dt);
            }
        }
    }
}
