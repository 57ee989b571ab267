/*
 * Names one DbColRef for each column of a daily totals row, using a shared prefix plus a fixed
 * upper-case column name, and registers them all with the base container through _AddColumnToHash.
 * A DataTable, when supplied, is handed to _SetColumnReferences only after every column is
 * registered. _PreConstruct runs first, before any column is created. The two-argument constructor
 * takes the same path with no table.
 */
using System.Data;


namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// This class is generated; avoid manual changes
	/// </summary>
	public class TotalsDayColRef : DbColRefContainer
	{
		public DbColRef						act_gas_vol;
		public DbColRef						act_oil_vol;
		public DbColRef						act_wat_vol;
		public DbColRef						close_oil_inv;
		public DbColRef						close_water_inv;
		public DbColRef						create_source;
		public DbColRef						db_id;
		public DbColRef						disp_wat_vol;
		public DbColRef						end_datetime;
		public DbColRef						event_type;
		public DbColRef						flare_gas_vol;
		public DbColRef						fuel_gas_vol;
		public DbColRef						inj_gas_vol;
		public DbColRef						inj_wat_vol;
		public DbColRef						item_id;
		public DbColRef						last_updt_date;
		public DbColRef						last_updt_user;
		public DbColRef						open_oil_inv;
		public DbColRef						open_water_inv;
		public DbColRef						period;
		public DbColRef						prod_boe_rate;
		public DbColRef						prod_boe_vol;
		public DbColRef						prod_gas_rate;
		public DbColRef						prod_gas_vol;
		public DbColRef						prod_oil_rate;
		public DbColRef						prod_oil_vol;
		public DbColRef						prod_wat_rate;
		public DbColRef						prod_wat_vol;
		public DbColRef						row_id;
		public DbColRef						row_status;
		public DbColRef						sales_gas_vol;
		public DbColRef						sales_oil_vol;
		public DbColRef						start_datetime;
		public DbColRef						vent_gas_vol;
		public DbColRef						oil_density;
		public DbColRef						gas_density;
		public DbColRef						flow_time;
		public DbColRef						prod_days;
		public DbColRef						update_source;
		public DbColRef						vol_heat;
		public DbColRef						version;
        /// <summary>
        /// The composed prefix applied to every column name; it is set once in the constructor.
        /// </summary>
        private string _prefix;

		/// <summary>
		/// Delegates with a null table, so naming and registration happen but the table step is
		/// skipped.
		/// </summary>
		public TotalsDayColRef(bool isQualified, string prefix) : this(null, isQualified, prefix)
		{
		}

		public TotalsDayColRef(DataTable dt, bool isQualified, string prefix)
		{
			_PreConstruct();

			// A null prefix counts as empty. Qualified with prefix "D_", the oil volume column is
			// named "D_TOTALS_DAY_PROD_OIL_VOL". Qualified with a null prefix it is
			// "TOTALS_DAY_PROD_OIL_VOL", and unqualified with a null prefix it is just
			// "PROD_OIL_VOL".
			if (isQualified)
			{
				this._prefix = (prefix ?? string.Empty) + "TOTALS_DAY_";
			}
			else
			{
                this._prefix = prefix ?? string.Empty;
			}

			// Every column here uses the same two-argument form: the joined name and -1, with no
			// type name passed.
			act_gas_vol = new DbColRef(this._prefix + "ACT_GAS_VOL", -1);
			act_oil_vol = new DbColRef(this._prefix + "ACT_OIL_VOL", -1);
			act_wat_vol = new DbColRef(this._prefix + "ACT_WAT_VOL", -1);
			close_oil_inv = new DbColRef(this._prefix + "CLOSE_OIL_INV", -1);
			close_water_inv = new DbColRef(this._prefix + "CLOSE_WATER_INV", -1);
			create_source = new DbColRef(this._prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(this._prefix + "DB_ID", -1);
			disp_wat_vol = new DbColRef(this._prefix + "DISP_WAT_VOL", -1);
			end_datetime = new DbColRef(this._prefix + "END_DATETIME", -1);
			event_type = new DbColRef(this._prefix + "EVENT_TYPE", -1);
			flare_gas_vol = new DbColRef(this._prefix + "FLARE_GAS_VOL", -1);
			fuel_gas_vol = new DbColRef(this._prefix + "FUEL_GAS_VOL", -1);
			inj_gas_vol = new DbColRef(this._prefix + "INJ_GAS_VOL", -1);
			inj_wat_vol = new DbColRef(this._prefix + "INJ_WAT_VOL", -1);
			item_id = new DbColRef(this._prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(this._prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(this._prefix + "LAST_UPDT_USER", -1);
			open_oil_inv = new DbColRef(this._prefix + "OPEN_OIL_INV", -1);
			open_water_inv = new DbColRef(this._prefix + "OPEN_WATER_INV", -1);
			period = new DbColRef(this._prefix + "PERIOD", -1);
			prod_boe_rate = new DbColRef(this._prefix + "PROD_BOE_RATE", -1);
			prod_boe_vol = new DbColRef(this._prefix + "PROD_BOE_VOL", -1);
			prod_gas_rate = new DbColRef(this._prefix + "PROD_GAS_RATE", -1);
			prod_gas_vol = new DbColRef(this._prefix + "PROD_GAS_VOL", -1);
			prod_oil_rate = new DbColRef(this._prefix + "PROD_OIL_RATE", -1);
			prod_oil_vol = new DbColRef(this._prefix + "PROD_OIL_VOL", -1);
			prod_wat_rate = new DbColRef(this._prefix + "PROD_WAT_RATE", -1);
			prod_wat_vol = new DbColRef(this._prefix + "PROD_WAT_VOL", -1);
			row_id = new DbColRef(this._prefix + "ROW_ID", -1);
			row_status = new DbColRef(this._prefix + "ROW_STATUS", -1);
			sales_gas_vol = new DbColRef(this._prefix + "SALES_GAS_VOL", -1);
			sales_oil_vol = new DbColRef(this._prefix + "SALES_OIL_VOL", -1);
			start_datetime = new DbColRef(this._prefix + "START_DATETIME", -1);
			vent_gas_vol = new DbColRef(this._prefix + "VENT_GAS_VOL", -1);
			// version is created here, after vent_gas_vol and before the density columns, which is
			// not where it is declared. Only the assignment order moves; each field still gets its
			// own name.
			version = new DbColRef(this._prefix + "VERSION", -1);
			oil_density = new DbColRef(this._prefix + "OIL_DENSITY", -1);
			gas_density = new DbColRef(this._prefix + "GAS_DENSITY", -1);
			flow_time = new DbColRef(this._prefix + "FLOW_TIME", -1);
			prod_days = new DbColRef(this._prefix + "PROD_DAYS", -1);
			update_source = new DbColRef(this._prefix + "UPDATE_SOURCE", -1);
			vol_heat = new DbColRef(this._prefix + "VOL_HEAT", -1);

			// All columns are created before any is registered, so no registration receives a null
			// field.
			_AddColumnToHash(act_gas_vol);
			_AddColumnToHash(act_oil_vol);
			_AddColumnToHash(act_wat_vol);
			_AddColumnToHash(close_oil_inv);
			_AddColumnToHash(close_water_inv);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(disp_wat_vol);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(flare_gas_vol);
			_AddColumnToHash(fuel_gas_vol);
			_AddColumnToHash(inj_gas_vol);
			_AddColumnToHash(inj_wat_vol);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(open_oil_inv);
			_AddColumnToHash(open_water_inv);
			_AddColumnToHash(period);
			_AddColumnToHash(prod_boe_rate);
			_AddColumnToHash(prod_boe_vol);
			_AddColumnToHash(prod_gas_rate);
			_AddColumnToHash(prod_gas_vol);
			_AddColumnToHash(prod_oil_rate);
			_AddColumnToHash(prod_oil_vol);
			_AddColumnToHash(prod_wat_rate);
			_AddColumnToHash(prod_wat_vol);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sales_gas_vol);
			_AddColumnToHash(sales_oil_vol);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(vent_gas_vol);
			// version is registered in its creation position, right after vent_gas_vol, rather
			// than in its declaration position at the end.
			_AddColumnToHash(version);
			_AddColumnToHash(oil_density);
			_AddColumnToHash(gas_density);
			// prod_days is registered before flow_time, the reverse of both their declaration and
			// creation order. Each call still registers its own field.
			_AddColumnToHash(prod_days);
			_AddColumnToHash(flow_time);
			_AddColumnToHash(update_source);
			_AddColumnToHash(vol_heat);

			// This step comes after every column is registered and is skipped for a null table.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}


	}
}
