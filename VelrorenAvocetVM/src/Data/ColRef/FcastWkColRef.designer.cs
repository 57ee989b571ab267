namespace Velroren.AvocetVM.Data.ColRef
{
	public class FcastWkColRef : DbColRefContainer
	{
		public DbColRef boe_vol;
		public DbColRef boe_vol_rate;
		public DbColRef cond_vol;
		public DbColRef cond_vol_rate;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef gas_inj_vol;
		public DbColRef gas_inj_vol_rte;
		public DbColRef gas_vol;
		public DbColRef gas_vol_rate;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef ngl_vol;
		public DbColRef ngl_vol_rate;
		public DbColRef oil_vol;
		public DbColRef oil_vol_rate;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef wat_inj_vol;
		public DbColRef wat_inj_vol_rte;
		public DbColRef water_vol;
		public DbColRef water_vol_rate;

		private string _prefix;

		public FcastWkColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) { }
		public FcastWkColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();

			if (isQualified)
			{
				_prefix = (prefix ?? string.Empty) + "FCAST_WK_";
			}
			else
			{
				_prefix = prefix ?? string.Empty;
			}

			boe_vol = new DbColRef(_prefix + "BOE_VOL", -1);
			boe_vol_rate = new DbColRef(_prefix + "BOE_VOL_RATE", -1);
			cond_vol = new DbColRef(_prefix + "COND_VOL", -1);
			cond_vol_rate = new DbColRef(_prefix + "COND_VOL_RATE", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			gas_inj_vol = new DbColRef(_prefix + "GAS_INJ_VOL", -1);
			gas_inj_vol_rte = new DbColRef(_prefix + "GAS_INJ_VOL_RTE", -1);
			gas_vol = new DbColRef(_prefix + "GAS_VOL", -1);
			gas_vol_rate = new DbColRef(_prefix + "GAS_VOL_RATE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			ngl_vol = new DbColRef(_prefix + "NGL_VOL", -1);
			ngl_vol_rate = new DbColRef(_prefix + "NGL_VOL_RATE", -1);
			oil_vol = new DbColRef(_prefix + "OIL_VOL", -1);
			oil_vol_rate = new DbColRef(_prefix + "OIL_VOL_RATE", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			wat_inj_vol = new DbColRef(_prefix + "WAT_INJ_VOL", -1);
			wat_inj_vol_rte = new DbColRef(_prefix + "WAT_INJ_VOL_RTE", -1);
			water_vol = new DbColRef(_prefix + "WATER_VOL", -1);
			water_vol_rate = new DbColRef(_prefix + "WATER_VOL_RATE", -1);

			_AddColumnToHash(boe_vol);
			_AddColumnToHash(boe_vol_rate);
			_AddColumnToHash(cond_vol);
			_AddColumnToHash(cond_vol_rate);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(gas_inj_vol);
			_AddColumnToHash(gas_inj_vol_rte);
			_AddColumnToHash(gas_vol);
			_AddColumnToHash(gas_vol_rate);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(ngl_vol);
			_AddColumnToHash(ngl_vol_rate);
			_AddColumnToHash(oil_vol);
			_AddColumnToHash(oil_vol_rate);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(wat_inj_vol);
			_AddColumnToHash(wat_inj_vol_rte);
			_AddColumnToHash(water_vol);
			_AddColumnToHash(water_vol_rate);

			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
	}
}
