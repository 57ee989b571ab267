/*
 * Builds column references for item rows, named either bare or with the fixed "ITEM_" qualifier
 * after an optional prefix. Both shorter constructors chain into the three-argument one. That
 * constructor derives _prefix, creates and registers each DbColRef, and passes the table to
 * _SetColumnReferences when one is given.
 */
using System;
using System.Data;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.Data.ColRef
{
    public class ItemColRef : DbColRefContainer
    {
        public DbColRef
        item_id,
        item_type,
        start_datetime,
        end_datetime,
        last_updt_user,
        last_updt_date,
        version,
        create_source,
        db_id,
        row_id,
        status,
        rev_grp_id,
        update_source;

        private string _prefix;

        /// <summary>
        /// Passes a null table, so the columns are named but no table is handed on.
        /// </summary>
        public ItemColRef(Boolean isQualified, String prefix)
            : this(null, isQualified, prefix)
        {
        }

        /// <summary>
        /// The table-only form is unqualified with an empty prefix, so the names are the bare
        /// column names such as "ITEM_ID".
        /// </summary>
        public ItemColRef(DataTable table)
            : this(table, false, String.Empty)
        {
        }

        public ItemColRef(DataTable dt, Boolean isQualified, String prefix)
            : base()
        {
            _PreConstruct();

            // Example: prefix "P_" gives "P_ITEM_STATUS" when qualified and "P_STATUS" when not.
            if (isQualified)
                _prefix = (prefix ?? String.Empty) + "ITEM_";
            else
                _prefix = (prefix ?? String.Empty);

            this.item_id = new DbColRef(_prefix + "ITEM_ID", -1);
            this.item_type = new DbColRef(_prefix + "ITEM_TYPE", -1);
            this.start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
            this.end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
            this.last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
            this.last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
            this.version = new DbColRef(_prefix + "VERSION", -1);
            this.create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
            this.db_id = new DbColRef(_prefix + "DB_ID", -1);
            this.row_id = new DbColRef(_prefix + "ROW_ID", -1);
            this.status = new DbColRef(_prefix + "STATUS", -1);
            this.rev_grp_id = new DbColRef(_prefix + "REV_GRP_ID", -1);
            this.update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);

            // Each field is registered once, in the order it was created; a field not registered
            // here never reaches the base container.
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.item_type);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.version);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.status);
            this._AddColumnToHash(this.rev_grp_id);
            this._AddColumnToHash(this.update_source);

            // Skipped for the table-less constructor, which passes null.
            if (dt != null)
                _SetColumnReferences(dt);
        }
    }
}
