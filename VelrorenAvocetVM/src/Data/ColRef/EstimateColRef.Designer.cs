using System.Data;
using Velroren.AvocetVM;

namespace Velroren.AvocetVM.Data.ColRef {
    public class EstimateColRef : DbColRefContainer
    {
        public DbColRefDomain confidence;
        public DbColRefDomain create_source;
        public DbColRefDomain db_id;
        public DbColRefDomain end_datetime;
        public DbColRefDomain estimator;
        public DbColRefDomain event_type;
        public DbColRefDomain gas_egy;
        public DbColRefDomain gas_egy_rate;
        public DbColRefDomain gas_mass;
        public DbColRefDomain gas_mass_rate;
        public DbColRefDomain gas_vol;
        public DbColRefDomain gas_vol_rate;
        public DbColRefDomain item_id;
        public DbColRefDomain last_updt_date;
        public DbColRefDomain last_updt_user;
        public DbColRefDomain liq_mass_rate;
        public DbColRefDomain liquid_egy;
        public DbColRefDomain liquid_egy_rate;
        public DbColRefDomain liquid_mass;
        public DbColRefDomain liquid_vol;
        public DbColRefDomain liquid_vol_rate;
        public DbColRefDomain period;
        public DbColRefDomain product;
        public DbColRefDomain row_id;
        public DbColRefDomain row_status;
        public DbColRefDomain start_datetime;
        public DbColRefDomain update_source;
        public DbColRefDomain version;

        private string _prefix;
        private const string _typeName = "ESTIMATE";

        public EstimateColRef() {}

        public EstimateColRef(bool isQualified, string prefix) {
            _Initialize(null, isQualified, "ESTIMATE_", prefix, _typeName);
        }

        public EstimateColRef(bool isQualified, string qualifier, string prefix) {
            _Initialize(null, isQualified, qualifier, prefix, _typeName);
        }

        public EstimateColRef(DataTable table, bool isQualified, string prefix) {
            _Initialize(table, isQualified, "ESTIMATE_", prefix, _typeName);
        }

        public EstimateColRef(DataTable table, bool isQualified, string qualifier, string prefix) {
            _Initialize(table, isQualified, qualifier, prefix, _typeName);
        }

        public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName) {
            _Initialize(table, isQualified, qualifier, prefix, typeName);
        }

        private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix, string typeName) {
            _PreConstruct();
            if (isQualified) {
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else {
                _prefix = prefix ?? string.Empty;
            }
            this.confidence = new DbColRefDomain(typeName, this._prefix, "CONFIDENCE", -1);
            this.create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
            this.db_id = new DbColRefDomain(typeName, this._prefix, "DB_ID", -1);
            this.end_datetime = new DbColRefDomain(typeName, this._prefix, "END_DATETIME", -1);
            this.estimator = new DbColRefDomain(typeName, this._prefix, "ESTIMATOR", -1);
            this.event_type = new DbColRefDomain(typeName, this._prefix, "EVENT_TYPE", -1);
            this.gas_egy = new DbColRefDomain(typeName, this._prefix, "GAS_EGY", -1);
            this.gas_egy_rate = new DbColRefDomain(typeName, this._prefix, "GAS_EGY_RATE", -1);
            this.gas_mass = new DbColRefDomain(typeName, this._prefix, "GAS_MASS", -1);
            this.gas_mass_rate = new DbColRefDomain(typeName, this._prefix, "GAS_MASS_RATE", -1);
            this.gas_vol = new DbColRefDomain(typeName, this._prefix, "GAS_VOL", -1);
            this.gas_vol_rate = new DbColRefDomain(typeName, this._prefix, "GAS_VOL_RATE", -1);
            this.item_id = new DbColRefDomain(typeName, this._prefix, "ITEM_ID", -1);
            this.last_updt_date = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_DATE", -1);
            this.last_updt_user = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_USER", -1);
            this.liq_mass_rate = new DbColRefDomain(typeName, this._prefix, "LIQ_MASS_RATE", -1);
            this.liquid_egy = new DbColRefDomain(typeName, this._prefix, "LIQUID_EGY", -1);
            this.liquid_egy_rate = new DbColRefDomain(typeName, this._prefix, "LIQUID_EGY_RATE", -1);
            this.liquid_mass = new DbColRefDomain(typeName, this._prefix, "LIQUID_MASS", -1);
            this.liquid_vol = new DbColRefDomain(typeName, this._prefix, "LIQUID_VOL", -1);
            this.liquid_vol_rate = new DbColRefDomain(typeName, this._prefix, "LIQUID_VOL_RATE", -1);
            this.period = new DbColRefDomain(typeName, this._prefix, "PERIOD", -1);
            this.product = new DbColRefDomain(typeName, this._prefix, "PRODUCT", -1);
            this.row_id = new DbColRefDomain(typeName, this._prefix, "ROW_ID", -1);
            this.row_status = new DbColRefDomain(typeName, this._prefix, "ROW_STATUS", -1);
            this.start_datetime = new DbColRefDomain(typeName, this._prefix, "START_DATETIME", -1);
            this.update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
            this.version = new DbColRefDomain(typeName, this._prefix, "VERSION", -1);
            _AddColumnToHash(confidence);
            _AddColumnToHash(create_source);
            _AddColumnToHash(db_id);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(estimator);
            _AddColumnToHash(event_type);
            _AddColumnToHash(gas_egy);
            _AddColumnToHash(gas_egy_rate);
            _AddColumnToHash(gas_mass);
            _AddColumnToHash(gas_mass_rate);
            _AddColumnToHash(gas_vol);
            _AddColumnToHash(gas_vol_rate);
            _AddColumnToHash(item_id);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(liq_mass_rate);
            _AddColumnToHash(liquid_egy);
            _AddColumnToHash(liquid_egy_rate);
            _AddColumnToHash(liquid_mass);
            _AddColumnToHash(liquid_vol);
            _AddColumnToHash(liquid_vol_rate);
            _AddColumnToHash(period);
            _AddColumnToHash(product);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(update_source);
            _AddColumnToHash(version);
            if (dt != null) _SetColumnReferences(dt);
        }
    }
}
