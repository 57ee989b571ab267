using System.Data;
using Velroren.AvocetVM;

namespace Velroren.AvocetVM.Data.ColRef {
    public class WellTestColRef : DbColRefContainer {
        public DbColRefDomain bsw_mass_frac;
        public DbColRefDomain bsw_vol_frac;
        public DbColRefDomain cgr;
        public DbColRefDomain choke_1;
        public DbColRefDomain choke_2;
        public DbColRefDomain comment;
        public DbColRefDomain cond_density;
        public DbColRefDomain cond_mass;
        public DbColRefDomain cond_mass_rate;
        public DbColRefDomain cond_vol;
        public DbColRefDomain cond_vol_rate;
        public DbColRefDomain create_source;
        public DbColRefDomain db_id;
        public DbColRefDomain duration;
        public DbColRefDomain end_datetime;
        public DbColRefDomain event_type;
        public DbColRefDomain gas_density;
        public DbColRefDomain gas_mass;
        public DbColRefDomain gas_mass_rate;
        public DbColRefDomain gas_vol;
        public DbColRefDomain gas_vol_rate;
        public DbColRefDomain gilb_const;
        public DbColRefDomain gl_vol;
        public DbColRefDomain gl_vol_rate;
        public DbColRefDomain gl_mass_rate;
        public DbColRefDomain glr;
        public DbColRefDomain gor;
        public DbColRefDomain ind_bsw_vol_fr;
        public DbColRefDomain ind_gas_vol_rt;
        public DbColRefDomain ind_liq_vol_rt;
        public DbColRefDomain ind_oil_vol_rt;
        public DbColRefDomain ind_wat_vol_rt;
        public DbColRefDomain item_id;
        public DbColRefDomain last_updt_date;
        public DbColRefDomain last_updt_user;
        public DbColRefDomain liq_density;
        public DbColRefDomain liq_mass;
        public DbColRefDomain liq_mass_rate;
        public DbColRefDomain liq_vol;
        public DbColRefDomain liq_vol_rate;
        public DbColRefDomain oil_density;
        public DbColRefDomain oil_mass;
        public DbColRefDomain oil_mass_rate;
        public DbColRefDomain oil_vol;
        public DbColRefDomain oil_vol_rate;
        public DbColRefDomain ovrd_bsw_vol_fr;
        public DbColRefDomain ovrd_cnd_vol_rt;
        public DbColRefDomain ovrd_gas_vol_rt;
        public DbColRefDomain ovrd_liq_vol_rt;
        public DbColRefDomain ovrd_oil_vol_rt;
        public DbColRefDomain ovrd_wat_vol_rt;
        public DbColRefDomain period;
        public DbColRefDomain press;
        public DbColRefDomain row_id;
        public DbColRefDomain row_status;
        public DbColRefDomain separ_item_id;
        public DbColRefDomain separ_name;
        public DbColRefDomain start_datetime;
        public DbColRefDomain temp;
        public DbColRefDomain test_end;
        public DbColRefDomain test_start;
        public DbColRefDomain test_type;
        public DbColRefDomain tot_gas_m_rt;
        public DbColRefDomain tot_gas_mass;
        public DbColRefDomain tot_gas_vol;
        public DbColRefDomain tot_gas_vol_rt;
        public DbColRefDomain up_current;
        public DbColRefDomain update_source;
        public DbColRefDomain valid_test;
        public DbColRefDomain version;
        public DbColRefDomain wat_density;
        public DbColRefDomain wat_mass;
        public DbColRefDomain wat_mass_rate;
        public DbColRefDomain wat_vol_rate;
        public DbColRefDomain water_vol;
        public DbColRefDomain wgr;

        private string _prefix;
        private const string _typeName = "WELL_TEST";

        public WellTestColRef() { }

        public WellTestColRef(bool isQualified, string prefix = "") {
            _Initialize(null, isQualified, "WELL_TEST_", prefix, _typeName);
        }

        public WellTestColRef(bool isQualified, string qualifier, string prefix) {
            _Initialize(null, isQualified, qualifier, prefix, _typeName);
        }

        public WellTestColRef(DataTable table, bool isQualified, string prefix) {
            _Initialize(table, isQualified, "WELL_TEST_", prefix, _typeName);
        }

        public WellTestColRef(DataTable table, bool isQualified, string qualifier, string prefix) {
            _Initialize(table, isQualified, qualifier, prefix, _typeName);
        }

        public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName) {
            _Initialize(table, isQualified, qualifier, prefix, typeName);
        }

        private void _Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName) {
            _PreConstruct();
            if (isQualified) {
                _prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
            }
            else {
                _prefix = prefix ?? string.Empty;
            }
            this.bsw_mass_frac = new DbColRefDomain(typeName, this._prefix, "BSW_MASS_FRAC", -1);
            this.bsw_vol_frac = new DbColRefDomain(typeName, this._prefix, "BSW_VOL_FRAC", -1);
            this.cgr = new DbColRefDomain(typeName, this._prefix, "CGR", -1);
            this.choke_1 = new DbColRefDomain(typeName, this._prefix, "CHOKE_1", -1);
            this.choke_2 = new DbColRefDomain(typeName, this._prefix, "CHOKE_2", -1);
            this.comment = new DbColRefDomain(typeName, this._prefix, "COMMENT", -1);
            this.cond_density = new DbColRefDomain(typeName, this._prefix, "COND_DENSITY", -1);
            this.cond_mass = new DbColRefDomain(typeName, this._prefix, "COND_MASS", -1);
            this.cond_mass_rate = new DbColRefDomain(typeName, this._prefix, "COND_MASS_RATE", -1);
            this.cond_vol = new DbColRefDomain(typeName, this._prefix, "COND_VOL", -1);
            this.cond_vol_rate = new DbColRefDomain(typeName, this._prefix, "COND_VOL_RATE", -1);
            this.create_source = new DbColRefDomain(_prefix + "CREATE_SOURCE", -1);
            this.db_id = new DbColRefDomain(typeName, this._prefix, "DB_ID", -1);
            this.duration = new DbColRefDomain(typeName, this._prefix, "DURATION", -1);
            this.end_datetime = new DbColRefDomain(typeName, this._prefix, "END_DATETIME", -1);
            this.event_type = new DbColRefDomain(typeName, this._prefix, "EVENT_TYPE", -1);
            this.gas_density = new DbColRefDomain(typeName, this._prefix, "GAS_DENSITY", -1);
            this.gas_mass = new DbColRefDomain(typeName, this._prefix, "GAS_MASS", -1);
            this.gas_mass_rate = new DbColRefDomain(typeName, this._prefix, "GAS_MASS_RATE", -1);
            this.gas_vol = new DbColRefDomain(typeName, this._prefix, "GAS_VOL", -1);
            this.gas_vol_rate = new DbColRefDomain(typeName, this._prefix, "GAS_VOL_RATE", -1);
            this.gilb_const = new DbColRefDomain(typeName, this._prefix, "GILB_CONST", -1);
            this.gl_mass_rate = new DbColRefDomain(typeName, this._prefix, "GL_MASS_RATE", -1);
            this.gl_vol = new DbColRefDomain(typeName, this._prefix, "GL_VOL", -1);
            this.gl_vol_rate = new DbColRefDomain(typeName, this._prefix, "GL_VOL_RATE", -1);
            this.glr = new DbColRefDomain(typeName, this._prefix, "GLR", -1);
            this.gor = new DbColRefDomain(typeName, this._prefix, "GOR", -1);
            this.ind_bsw_vol_fr = new DbColRefDomain(typeName, this._prefix, "IND_BSW_VOL_FR", -1);
            this.ind_gas_vol_rt = new DbColRefDomain(typeName, this._prefix, "IND_GAS_VOL_RT", -1);
            this.ind_liq_vol_rt = new DbColRefDomain(typeName, this._prefix, "IND_LIQ_VOL_RT", -1);
            this.ind_oil_vol_rt = new DbColRefDomain(typeName, this._prefix, "IND_OIL_VOL_RT", -1);
            this.ind_wat_vol_rt = new DbColRefDomain(typeName, this._prefix, "IND_WAT_VOL_RT", -1);
            this.item_id = new DbColRefDomain(typeName, this._prefix, "ITEM_ID", -1);
            this.last_updt_date = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_DATE", -1);
            this.last_updt_user = new DbColRefDomain(typeName, this._prefix, "LAST_UPDT_USER", -1);
            this.liq_density = new DbColRefDomain(typeName, this._prefix, "LIQ_DENSITY", -1);
            this.liq_mass = new DbColRefDomain(typeName, this._prefix, "LIQ_MASS", -1);
            this.liq_mass_rate = new DbColRefDomain(typeName, this._prefix, "LIQ_MASS_RATE", -1);
            this.liq_vol = new DbColRefDomain(typeName, this._prefix, "LIQ_VOL", -1);
            this.liq_vol_rate = new DbColRefDomain(typeName, this._prefix, "LIQ_VOL_RATE", -1);
            this.oil_density = new DbColRefDomain(typeName, this._prefix, "OIL_DENSITY", -1);
            this.oil_mass = new DbColRefDomain(typeName, this._prefix, "OIL_MASS", -1);
            this.oil_mass_rate = new DbColRefDomain(typeName, this._prefix, "OIL_MASS_RATE", -1);
            this.oil_vol = new DbColRefDomain(typeName, this._prefix, "OIL_VOL", -1);
            this.oil_vol_rate = new DbColRefDomain(typeName, this._prefix, "OIL_VOL_RATE", -1);
            this.ovrd_bsw_vol_fr = new DbColRefDomain(typeName, this._prefix, "OVRD_BSW_VOL_FR", -1);
            this.ovrd_cnd_vol_rt = new DbColRefDomain(typeName, this._prefix, "OVRD_CND_VOL_RT", -1);
            this.ovrd_gas_vol_rt = new DbColRefDomain(typeName, this._prefix, "OVRD_GAS_VOL_RT", -1);
            this.ovrd_liq_vol_rt = new DbColRefDomain(typeName, this._prefix, "OVRD_LIQ_VOL_RT", -1);
            this.ovrd_oil_vol_rt = new DbColRefDomain(typeName, this._prefix, "OVRD_OIL_VOL_RT", -1);
            this.ovrd_wat_vol_rt = new DbColRefDomain(typeName, this._prefix, "OVRD_WAT_VOL_RT", -1);
            this.period = new DbColRefDomain(typeName, this._prefix, "PERIOD", -1);
            this.press = new DbColRefDomain(typeName, this._prefix, "PRESS", -1);
            this.row_id = new DbColRefDomain(typeName, this._prefix, "ROW_ID", -1);
            this.row_status = new DbColRefDomain(typeName, this._prefix, "ROW_STATUS", -1);
            this.separ_item_id = new DbColRefDomain(typeName, this._prefix, "SEPAR_ITEM_ID", -1);
            this.separ_name = new DbColRefDomain(typeName, this._prefix, "SEPAR_NAME", -1);
            this.start_datetime = new DbColRefDomain(typeName, this._prefix, "START_DATETIME", -1);
            this.temp = new DbColRefDomain(typeName, this._prefix, "TEMP", -1);
            this.test_end = new DbColRefDomain(typeName, this._prefix, "TEST_END", -1);
            this.test_start = new DbColRefDomain(typeName, this._prefix, "TEST_START", -1);
            this.test_type = new DbColRefDomain(typeName, this._prefix, "TEST_TYPE", -1);
            this.tot_gas_m_rt = new DbColRefDomain(typeName, this._prefix, "TOT_GAS_M_RT", -1);
            this.tot_gas_mass = new DbColRefDomain(typeName, this._prefix, "TOT_GAS_MASS", -1);
            this.tot_gas_vol = new DbColRefDomain(typeName, this._prefix, "TOT_GAS_VOL", -1);
            this.tot_gas_vol_rt = new DbColRefDomain(typeName, this._prefix, "TOT_GAS_VOL_RT", -1);
            this.up_current = new DbColRefDomain(typeName, this._prefix, "UP_CURRENT", -1);
            this.update_source = new DbColRefDomain(_prefix + "UPDATE_SOURCE", -1);
            this.valid_test = new DbColRefDomain(typeName, this._prefix, "VALID_TEST", -1);
            this.version = new DbColRefDomain(typeName, this._prefix, "VERSION", -1);
            this.wat_density = new DbColRefDomain(typeName, this._prefix, "WAT_DENSITY", -1);
            this.wat_mass = new DbColRefDomain(typeName, this._prefix, "WAT_MASS", -1);
            this.wat_mass_rate = new DbColRefDomain(typeName, this._prefix, "WAT_MASS_RATE", -1);
            this.wat_vol_rate = new DbColRefDomain(typeName, this._prefix, "WAT_VOL_RATE", -1);
            this.water_vol = new DbColRefDomain(typeName, this._prefix, "WATER_VOL", -1);
            this.wgr = new DbColRefDomain(typeName, this._prefix, "WGR", -1);
            _AddColumnToHash(bsw_mass_frac);
            _AddColumnToHash(bsw_vol_frac);
            _AddColumnToHash(cgr);
            _AddColumnToHash(choke_1);
            _AddColumnToHash(choke_2);
            _AddColumnToHash(comment);
            _AddColumnToHash(cond_density);
            _AddColumnToHash(cond_mass);
            _AddColumnToHash(cond_mass_rate);
            _AddColumnToHash(cond_vol);
            _AddColumnToHash(cond_vol_rate);
            _AddColumnToHash(create_source);
            _AddColumnToHash(db_id);
            _AddColumnToHash(duration);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(event_type);
            _AddColumnToHash(gas_density);
            _AddColumnToHash(gas_mass);
            _AddColumnToHash(gas_mass_rate);
            _AddColumnToHash(gas_vol);
            _AddColumnToHash(gas_vol_rate);
            _AddColumnToHash(gilb_const);
            _AddColumnToHash(gl_mass_rate);
            _AddColumnToHash(gl_vol);
            _AddColumnToHash(gl_vol_rate);
            _AddColumnToHash(glr);
            _AddColumnToHash(gor);
            _AddColumnToHash(ind_bsw_vol_fr);
            _AddColumnToHash(ind_gas_vol_rt);
            _AddColumnToHash(ind_liq_vol_rt);
            _AddColumnToHash(ind_oil_vol_rt);
            _AddColumnToHash(ind_wat_vol_rt);
            _AddColumnToHash(item_id);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(liq_density);
            _AddColumnToHash(liq_mass);
            _AddColumnToHash(liq_mass_rate);
            _AddColumnToHash(liq_vol);
            _AddColumnToHash(liq_vol_rate);
            _AddColumnToHash(oil_density);
            _AddColumnToHash(oil_mass);
            _AddColumnToHash(oil_mass_rate);
            _AddColumnToHash(oil_vol);
            _AddColumnToHash(oil_vol_rate);
            _AddColumnToHash(ovrd_bsw_vol_fr);
            _AddColumnToHash(ovrd_cnd_vol_rt);
            _AddColumnToHash(ovrd_gas_vol_rt);
            _AddColumnToHash(ovrd_liq_vol_rt);
            _AddColumnToHash(ovrd_oil_vol_rt);
            _AddColumnToHash(ovrd_wat_vol_rt);
            _AddColumnToHash(period);
            _AddColumnToHash(press);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(separ_item_id);
            _AddColumnToHash(separ_name);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(temp);
            _AddColumnToHash(test_end);
            _AddColumnToHash(test_start);
            _AddColumnToHash(test_type);
            _AddColumnToHash(tot_gas_m_rt);
            _AddColumnToHash(tot_gas_mass);
            _AddColumnToHash(tot_gas_vol);
            _AddColumnToHash(tot_gas_vol_rt);
            _AddColumnToHash(up_current);
            _AddColumnToHash(update_source);
            _AddColumnToHash(valid_test);
            _AddColumnToHash(version);
            _AddColumnToHash(wat_density);
            _AddColumnToHash(wat_mass);
            _AddColumnToHash(wat_mass_rate);
            _AddColumnToHash(wat_vol_rate);
            _AddColumnToHash(water_vol);
            _AddColumnToHash(wgr);
            if (table != null) _SetColumnReferences(table);
        }
    }
}
