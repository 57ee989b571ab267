namespace Velroren.AvocetVM.Data.ColRef
{
	public class FlowRateEstColRef : DbColRefContainer
	{
		public DbColRef liq_vol_rate;
		public DbColRef gas_vol_rate;
		public DbColRef oil_vol_rate;
		public DbColRef water_vol_rate;
		public DbColRef calc_type;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;

		private string _prefix;

		public FlowRateEstColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) { }
		public FlowRateEstColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();

			if (isQualified)
			{
				_prefix = (prefix ?? string.Empty) + "FLOW_RATE_EST_";
			}
			else
			{
				_prefix = prefix ?? string.Empty;
			}

			liq_vol_rate = new DbColRef(_prefix + "LIQ_VOL_RATE", -1);
			gas_vol_rate = new DbColRef(_prefix + "GAS_VOL_RATE", -1);
			oil_vol_rate = new DbColRef(_prefix + "OIL_VOL_RATE", -1);
			water_vol_rate = new DbColRef(_prefix + "WATER_VOL_RATE", -1);
			calc_type = new DbColRef(_prefix + "CALC_TYPE", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			_AddColumnToHash(liq_vol_rate);
			_AddColumnToHash(gas_vol_rate);
			_AddColumnToHash(oil_vol_rate);
			_AddColumnToHash(water_vol_rate);
			_AddColumnToHash(calc_type);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);

			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
	}
}
