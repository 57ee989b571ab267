/*
 * Builds column references for inventory detail rows with the same prefix rules as the inventory
 * set. Every constructor calls _Initialize, which derives one _prefix from prefix and qualifier,
 * creates each reference and registers each with _AddColumnToHash. It gives the table to
 * _SetColumnReferences only when one is supplied. The type name is the constant "INVENTORY_DET"
 * unless a join definition or the Initialize override provides another.
 */
using System;
using System.Data;
using Velroren.AvocetVM.ItemCore.JoinDefs;

namespace Velroren.AvocetVM.Data.ColRef
{
    /// <summary>
    /// Has no parameterless constructor, so every instance has its fields built during
    /// construction.
    /// </summary>
    public class InventoryDetColRef : DbColRefContainer
    {
        public DbColRefDomain
            bsw_vol_frac,
            create_source,
            description,
            det_id,
            db_id,
            end_datetime,
            event_group_id,
            event_type,
            flw_liq_vol,
            item_id,
            last_updt_date,
            last_updt_user,
            level,
            level_frac,
            level_frac_div,
            level_ft,
            level_in,
            level_pct,
            period,
            row_id,
            row_status,
            start_datetime,
            update_source,
            version;

        private string _prefix;
        /// <summary>
        /// A constant, so unlike the inventory class no constructor can replace it; the hard-coded
        /// qualifier "INVENTORY_DET_" used below equals this value plus an underscore.
        /// </summary>
        private const string _typeName = "INVENTORY_DET";

        /// <summary>
        /// joinDef supplies type name, qualifier root and prefix; names are qualified only when
        /// IsTransactionNameRemovedResolved is false, and a null joinDef throws when its members
        /// are read.
        /// </summary>
        public InventoryDetColRef(DataTable table, TransactionJoinDefBase joinDef)
        {
            _Initialize(table, !joinDef.IsTransactionNameRemovedResolved, joinDef.TransactionType + "_", joinDef.Prefix, joinDef.TransactionType);
        }

        public InventoryDetColRef(Boolean isQualified, String prefix)
        {
            // For prefix "A_", the qualified form gives a _prefix of "A_INVENTORY_DET_" and the
            // unqualified form gives "A_".
            _Initialize(null, isQualified, "INVENTORY_DET_", prefix, _typeName);
        }

        public InventoryDetColRef(Boolean isQualified, String qualifier, String prefix)
        {
            _Initialize(null, isQualified, qualifier, prefix, _typeName);
        }

        /// <summary>
        /// There are no default arguments here, so callers with a table must state isQualified and
        /// prefix explicitly.
        /// </summary>
        public InventoryDetColRef(DataTable table, Boolean isQualified, String prefix)
        {
            _Initialize(table, isQualified, "INVENTORY_DET_", prefix, _typeName);
        }

        public InventoryDetColRef(DataTable table, Boolean isQualified, String qualifier, String prefix)
        {
            _Initialize(table, isQualified, qualifier, prefix, _typeName);
        }

        /// <summary>
        /// Rebuilds every field with the given naming; typeName is passed straight through and the
        /// constant is not used.
        /// </summary>
        public override void Initialize(DataTable table, Boolean isQualified, String qualifier, String prefix, string typeName)
        {
            _Initialize(table, isQualified, qualifier, prefix, typeName);
        }

        private void _Initialize(DataTable dt, Boolean isQualified, String qualifier, String prefix, string typeName)
        {
            _PreConstruct();

            // A null prefix or qualifier is treated as empty, so _prefix is never null after this
            // step.
            if (isQualified)
                _prefix = (prefix ?? String.Empty) + (qualifier ?? String.Empty);
            else
                _prefix = (prefix ?? String.Empty);

            this.bsw_vol_frac = new DbColRefDomain(typeName, _prefix, "BSW_VOL_FRAC", -1);
            // create_source and update_source use the single-name overload: the prefix is joined
            // to the name and no type name is passed.
            this.create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
            this.description = new DbColRefDomain(typeName, _prefix, "DESCRIPTION", -1);
            this.det_id = new DbColRefDomain(typeName, _prefix, "DET_ID", -1);
            this.db_id = new DbColRefDomain(typeName, _prefix, "DB_ID", -1);
            this.end_datetime = new DbColRefDomain(typeName, _prefix, "END_DATETIME", -1);
            this.event_group_id = new DbColRefDomain(typeName, _prefix, "EVENT_GROUP_ID", -1);
            this.event_type = new DbColRefDomain(typeName, _prefix, "EVENT_TYPE", -1);
            this.flw_liq_vol = new DbColRefDomain(typeName, _prefix, "FLW_LIQ_VOL", -1);
            this.item_id = new DbColRefDomain(typeName, _prefix, "ITEM_ID", -1);
            this.last_updt_date = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_DATE", -1);
            this.last_updt_user = new DbColRefDomain(typeName, _prefix, "LAST_UPDT_USER", -1);
            this.level = new DbColRefDomain(typeName, _prefix, "LEVEL", -1);
            this.level_frac = new DbColRefDomain(typeName, _prefix, "LEVEL_FRAC", -1);
            // The reference held in level_frac_div carries the name "LVL_FRAC_DIV", not
            // "LEVEL_FRAC_DIV" as in the inventory set.
            this.level_frac_div = new DbColRefDomain(typeName, _prefix, "LVL_FRAC_DIV", -1);
            this.level_ft = new DbColRefDomain(typeName, _prefix, "LEVEL_FT", -1);
            this.level_in = new DbColRefDomain(typeName, _prefix, "LEVEL_IN", -1);
            this.level_pct = new DbColRefDomain(typeName, _prefix, "LEVEL_PCT", -1);
            this.period = new DbColRefDomain(typeName, _prefix, "PERIOD", -1);
            this.row_id = new DbColRefDomain(typeName, _prefix, "ROW_ID", -1);
            this.row_status = new DbColRefDomain(typeName, _prefix, "ROW_STATUS", -1);
            this.start_datetime = new DbColRefDomain(typeName, _prefix, "START_DATETIME", -1);
            this.update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
            this.version = new DbColRefDomain(typeName, _prefix, "VERSION", -1);

            // Every reference built above is registered once, in declaration order; a column left
            // out here would not reach the base container.
            this._AddColumnToHash(this.bsw_vol_frac);
            this._AddColumnToHash(this.create_source);
            this._AddColumnToHash(this.description);
            this._AddColumnToHash(this.det_id);
            this._AddColumnToHash(this.db_id);
            this._AddColumnToHash(this.end_datetime);
            this._AddColumnToHash(this.event_group_id);
            this._AddColumnToHash(this.event_type);
            this._AddColumnToHash(this.flw_liq_vol);
            this._AddColumnToHash(this.item_id);
            this._AddColumnToHash(this.last_updt_date);
            this._AddColumnToHash(this.last_updt_user);
            this._AddColumnToHash(this.level);
            this._AddColumnToHash(this.level_frac);
            this._AddColumnToHash(this.level_frac_div);
            this._AddColumnToHash(this.level_ft);
            this._AddColumnToHash(this.level_in);
            this._AddColumnToHash(this.level_pct);
            this._AddColumnToHash(this.period);
            this._AddColumnToHash(this.row_id);
            this._AddColumnToHash(this.row_status);
            this._AddColumnToHash(this.start_datetime);
            this._AddColumnToHash(this.update_source);
            this._AddColumnToHash(this.version);

            // The table is optional; the two constructors taking only a boolean and a prefix
            // always pass null here.
            if (dt != null)
                _SetColumnReferences(dt);
        }
    }
}
