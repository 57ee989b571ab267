namespace Velroren.AvocetVM.Data.ColRef
{
	public class GasAnalysisColRef : DbColRefContainer
	{
		public DbColRef acidity;
		public DbColRef ananlysis_type;
		public DbColRef base_z_fact;
		public DbColRef carb_sulf;
		public DbColRef cond_density;
		public DbColRef cond_oil;
		public DbColRef cond_water;
		public DbColRef corrosion;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef density;
		public DbColRef disulfides;
		public DbColRef dry_ghv;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef flw_density;
		public DbColRef flw_press;
		public DbColRef flw_temp;
		public DbColRef flw_z_fact;
		public DbColRef gas_wat_content;
		public DbColRef hc_dewpoint;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef mass_heat;
		public DbColRef mercaptans;
		public DbColRef methanol;
		public DbColRef mol_mass;
		public DbColRef period;
		public DbColRef plus_comp;
		public DbColRef plus_density;
		public DbColRef plus_mol_wt;
		public DbColRef pressure;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef salinity;
		public DbColRef sample_id;
		public DbColRef sample_off;
		public DbColRef sample_on;
		public DbColRef sample_press;
		public DbColRef sample_temp;
		public DbColRef sample_vol;
		public DbColRef start_datetime;
		public DbColRef sulphur;
		public DbColRef sulphur_wt;
		public DbColRef temperature;
		public DbColRef update_source;
		public DbColRef valid_analysis;
		public DbColRef vapor_pressure;
		public DbColRef version;
		public DbColRef visc_temp1;
		public DbColRef visc_temp2;
		public DbColRef viscosity;
		public DbColRef viscosity_t1;
		public DbColRef viscosity_t2;
		public DbColRef vol_heat;
		public DbColRef wat_dewpoint;
		public DbColRef wet_ghv;
		public DbColRef z_fact;

		private string _prefix;
		private const string _typeName = "GAS_ANALYSIS";

		public GasAnalysisColRef() { }
		public GasAnalysisColRef(bool isQualified, string prefix = "")
		{
			_Initialize(null, isQualified, "GAS_ANALYSIS_", prefix);
		}
		public GasAnalysisColRef(bool isQualified, string qualifier, string prefix)
		{
			_Initialize(null, isQualified, qualifier, prefix);
		}
		public GasAnalysisColRef(System.Data.DataTable table, bool isQualified, string prefix)
		{
			_Initialize(table, isQualified, "GAS_ANALYSIS_", prefix);
		}
		public GasAnalysisColRef(System.Data.DataTable table, bool isQualified, string qualifier, string prefix)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}

		public override void Initialize(System.Data.DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}

		private void _Initialize(System.Data.DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			_PreConstruct();

			if (isQualified)
			{
				_prefix = (prefix ?? string.Empty) + (qualifier ?? string.Empty);
			}
			else
			{
				_prefix = prefix ?? string.Empty;
			}

			acidity = new DbColRef(_prefix + "ACIDITY", -1);
			ananlysis_type = new DbColRef(_prefix + "ANALYSIS_TYPE", -1);
			base_z_fact = new DbColRef(_prefix + "BASE_Z_FACT", -1);
			carb_sulf = new DbColRef(_prefix + "CARB_SULF", -1);
			cond_density = new DbColRef(_prefix + "COND_DENSITY", -1);
			cond_oil = new DbColRef(_prefix + "COND_OIL", -1);
			cond_water = new DbColRef(_prefix + "COND_WATER", -1);
			corrosion = new DbColRef(_prefix + "CORROSION", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			density = new DbColRef(_prefix + "DENSITY", -1);
			disulfides = new DbColRef(_prefix + "DISULFIDES", -1);
			dry_ghv = new DbColRef(_prefix + "DRY_GHV", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			flw_density = new DbColRef(_prefix + "FLW_DENSITY", -1);
			flw_press = new DbColRef(_prefix + "FLW_PRESS", -1);
			flw_temp = new DbColRef(_prefix + "FLW_TEMP", -1);
			flw_z_fact = new DbColRef(_prefix + "FLW_Z_FACT", -1);
			gas_wat_content = new DbColRef(_prefix + "GAS_WAT_CONTENT", -1);
			hc_dewpoint = new DbColRef(_prefix + "HC_DEWPOINT", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			mass_heat = new DbColRef(_prefix + "MASS_HEAT", -1);
			mercaptans = new DbColRef(_prefix + "MERCAPTANS", -1);
			methanol = new DbColRef(_prefix + "METHANOL", -1);
			mol_mass = new DbColRef(_prefix + "MOL_MASS", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			plus_comp = new DbColRef(_prefix + "PLUS_COMP", -1);
			plus_density = new DbColRef(_prefix + "PLUS_DENSITY", -1);
			plus_mol_wt = new DbColRef(_prefix + "PLUS_MOL_WT", -1);
			pressure = new DbColRef(_prefix + "PRESSURE", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			salinity = new DbColRef(_prefix + "SALINITY", -1);
			sample_id = new DbColRef(_prefix + "SAMPLE_ID", -1);
			sample_off = new DbColRef(_prefix + "SAMPLE_OFF", -1);
			sample_on = new DbColRef(_prefix + "SAMPLE_ON", -1);
			sample_press = new DbColRef(_prefix + "SAMPLE_PRESS", -1);
			sample_temp = new DbColRef(_prefix + "SAMPLE_TEMP", -1);
			sample_vol = new DbColRef(_prefix + "SAMPLE_VOL", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			sulphur = new DbColRef(_prefix + "SULPHUR", -1);
			sulphur_wt = new DbColRef(_prefix + "SULPHUR_WT", -1);
			temperature = new DbColRef(_prefix + "TEMPERATURE", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			valid_analysis = new DbColRef(_prefix + "VALID_ANALYSIS", -1);
			vapor_pressure = new DbColRef(_prefix + "VAPOR_PRESSURE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			visc_temp1 = new DbColRef(_prefix + "VISC_TEMP1", -1);
			visc_temp2 = new DbColRef(_prefix + "VISC_TEMP2", -1);
			viscosity = new DbColRef(_prefix + "VISCOSITY", -1);
			viscosity_t1 = new DbColRef(_prefix + "VISCOSITY_T1", -1);
			viscosity_t2 = new DbColRef(_prefix + "VISCOSITY_T2", -1);
			vol_heat = new DbColRef(_prefix + "VOL_HEAT", -1);
			wat_dewpoint = new DbColRef(_prefix + "WAT_DEWPOINT", -1);
			wet_ghv = new DbColRef(_prefix + "WET_GHV", -1);
			z_fact = new DbColRef(_prefix + "Z_FACT", -1);

			_AddColumnToHash(acidity);
			_AddColumnToHash(ananlysis_type);
			_AddColumnToHash(base_z_fact);
			_AddColumnToHash(carb_sulf);
			_AddColumnToHash(cond_density);
			_AddColumnToHash(cond_oil);
			_AddColumnToHash(cond_water);
			_AddColumnToHash(corrosion);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(density);
			_AddColumnToHash(disulfides);
			_AddColumnToHash(dry_ghv);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flw_density);
			_AddColumnToHash(flw_press);
			_AddColumnToHash(flw_temp);
			_AddColumnToHash(flw_z_fact);
			_AddColumnToHash(gas_wat_content);
			_AddColumnToHash(hc_dewpoint);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(mass_heat);
			_AddColumnToHash(mercaptans);
			_AddColumnToHash(methanol);
			_AddColumnToHash(mol_mass);
			_AddColumnToHash(period);
			_AddColumnToHash(plus_comp);
			_AddColumnToHash(plus_density);
			_AddColumnToHash(plus_mol_wt);
			_AddColumnToHash(pressure);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(salinity);
			_AddColumnToHash(sample_id);
			_AddColumnToHash(sample_off);
			_AddColumnToHash(sample_on);
			_AddColumnToHash(sample_press);
			_AddColumnToHash(sample_temp);
			_AddColumnToHash(sample_vol);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(sulphur);
			_AddColumnToHash(sulphur_wt);
			_AddColumnToHash(temperature);
			_AddColumnToHash(update_source);
			_AddColumnToHash(valid_analysis);
			_AddColumnToHash(vapor_pressure);
			_AddColumnToHash(version);
			_AddColumnToHash(visc_temp1);
			_AddColumnToHash(visc_temp2);
			_AddColumnToHash(viscosity);
			_AddColumnToHash(viscosity_t1);
			_AddColumnToHash(viscosity_t2);
			_AddColumnToHash(vol_heat);
			_AddColumnToHash(wat_dewpoint);
			_AddColumnToHash(wet_ghv);
			_AddColumnToHash(z_fact);

			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
	}
}
