/*
 * Builds column references for item activity day rows using plain DbColRef objects whose names are
 * fully concatenated strings, with no separate type name. The table-less constructor chains into
 * the main one with a null table. The main constructor derives _prefix, creates each reference,
 * registers each with _AddColumnToHash and, when a table is given, passes it to
 * _SetColumnReferences. There is no Initialize override, so naming is fixed at construction.
 */
using System;
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
    public class ItemActDayColRef : DbColRefContainer
    {
        /// <summary>
        /// Unlike the inventory sets these are DbColRef, not DbColRefDomain, and each is assigned
        /// exactly once, in the constructor.
        /// </summary>
        public DbColRef
            allocator,
            create_source,
            db_id,
            disp_type,
            end_datetime,
            event_type,
            gas_egy,
            gas_mass,
            gas_vol,
            item_id,
            last_updt_date,
            last_updt_user,
            liquid_egy,
            liquid_mass,
            liquid_vol,
            period,
            product,
            row_id,
            row_status,
            source,
            start_datetime,
            update_source,
            version;

        private string _prefix;

        /// <summary>
        /// Delegates with a null table, so the columns are named but no table is handed on.
        /// </summary>
        public ItemActDayColRef(Boolean isQualified, String prefix)
            : this(null, isQualified, prefix)
        {
        }

        public ItemActDayColRef(DataTable dt, Boolean isQualified, String prefix)
        {
            // Runs before any reference is created or registered.
            _PreConstruct();

            // The qualifier is fixed text. Example: prefix "X_" gives "X_ITEM_ACT_DAY_GAS_VOL"
            // when qualified and "X_GAS_VOL" when not; a null prefix acts as empty.
            if (isQualified)
                _prefix = (prefix ?? String.Empty) + "ITEM_ACT_DAY_";
            else
                _prefix = (prefix ?? String.Empty);

            // Each name is the prefix joined directly to the column name, and each reference
            // starts with -1 as its second argument.
            this.allocator = new DbColRef(_prefix + "ALLOCATOR", -1);
            this.create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
            this.db_id = new DbColRef(_prefix + "DB_ID", -1);
            this.disp_type = new DbColRef(_prefix + "DISP_TYPE", -1);
            this.end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
            this.event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
            this.gas_egy = new DbColRef(_prefix + "GAS_EGY", -1);
            this.gas_mass = new DbColRef(_prefix + "GAS_MASS", -1);
            this.gas_vol = new DbColRef(_prefix + "GAS_VOL", -1);
            this.item_id = new DbColRef(_prefix + "ITEM_ID", -1);
            this.last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
            this.last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
            this.liquid_egy = new DbColRef(_prefix + "LIQUID_EGY", -1);
            this.liquid_mass = new DbColRef(_prefix + "LIQUID_MASS", -1);
            this.liquid_vol = new DbColRef(_prefix + "LIQUID_VOL", -1);
            this.period = new DbColRef(_prefix + "PERIOD", -1);
            this.product = new DbColRef(_prefix + "PRODUCT", -1);
            this.row_id = new DbColRef(_prefix + "ROW_ID", -1);
            this.row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
            this.source = new DbColRef(_prefix + "SOURCE", -1);
            this.start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
            this.update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
            this.version = new DbColRef(_prefix + "VERSION", -1);

            // One registration per field, in declaration order; a new column needs its own line
            // here as well as a field and a construction.
            this._AddColumnToHash(this.allocator);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.disp_type);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.gas_egy);
            this._AddColumnToHash(this.gas_mass);
            this._AddColumnToHash(this.gas_vol);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.liquid_egy);
            this._AddColumnToHash(this.liquid_mass);
            this._AddColumnToHash(this.liquid_vol);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.product);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.source);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.version);

            // The table is optional; when it is absent, _SetColumnReferences is skipped.
            if (dt != null)
                _SetColumnReferences(dt);
        }
    }
}
