/*
 * Builds the column references for a monthly totals row layout, with each name formed from a
 * resolved prefix plus a fixed column suffix. The full constructor resolves the prefix, creates
 * one DbColRef per column, and registers each one with the base container through
 * _AddColumnToHash. It hands the DataTable to _SetColumnReferences only when a table is given. The
 * two-argument constructor forwards a null table, so it stops after registration. The base-class
 * calls keep a fixed order: _PreConstruct first, then every registration, then the optional table
 * step.
 */
using System;
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class TotalsMthColRef:DbColRefContainer
	{
		/// <summary>
		/// There is one public field per column, 41 in all. Each is assigned exactly once in the
		/// full constructor and then registered, so adding a column takes a field, an assignment
		/// and an _AddColumnToHash call.
		/// </summary>
		public DbColRef act_gas_vol;
		public DbColRef act_oil_vol;
		public DbColRef act_wat_vol;
		public DbColRef close_oil_inv;
		public DbColRef close_water_inv;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef disp_wat_vol;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef flare_gas_vol;
		public DbColRef fuel_gas_vol;
		public DbColRef inj_gas_vol;
		public DbColRef inj_wat_vol;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef open_oil_inv;
		public DbColRef open_water_inv;
		public DbColRef period;
		public DbColRef prod_boe_rate;
		public DbColRef prod_boe_vol;
		public DbColRef prod_gas_rate;
		public DbColRef prod_gas_vol;
		public DbColRef prod_oil_rate;
		public DbColRef prod_oil_vol;
		public DbColRef prod_wat_rate;
		public DbColRef prod_wat_vol;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef sales_gas_vol;
		public DbColRef sales_oil_vol;
		public DbColRef start_datetime;
		public DbColRef vent_gas_vol;
		public DbColRef oil_density;
		public DbColRef gas_density;

		public DbColRef flow_time;
		public DbColRef prod_days;

		public DbColRef update_source;

		/// <summary>
		/// version is declared here, but the constructor assigns and registers it between
		/// vent_gas_vol and oil_density. The constructor's order sets the registration order, not
		/// this list.
		/// </summary>
		public DbColRef vol_heat;
		public DbColRef version;


		/// <summary>
		/// Holds the resolved prefix that every column name of this instance starts with. It is set
		/// once in the constructor before any DbColRef is created.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Name-only form. It passes a null table, so the column names are resolved and registered
		/// but _SetColumnReferences is never called.
		/// </summary>
		public TotalsMthColRef(
			bool isQualified,
			string prefix
			)
			:this(null, isQualified, prefix)
		{			
		}
		/// <summary>
		/// CTor for a Column Reference with DataTable
		/// </summary>
		/// <param name="dt">Given Datatable to intialize </param>
		/// <param name="isQualified">bool, is the table Qualified</param>
		/// <param name="prefix">String, Prefix to be provided</param>
		public TotalsMthColRef(
			DataTable dt,
			bool isQualified,
			string prefix
			)
		{
			// Runs before any column is created or registered, so it must stay first if the
			// constructor is reordered.
			_PreConstruct();

			// Qualified mode appends the fixed "TOTALS_MTH_" tag to the caller's prefix. For
			// example, prefix "X_" gives "X_TOTALS_MTH_", so act_gas_vol is named
			// "X_TOTALS_MTH_ACT_GAS_VOL"; a null prefix gives "TOTALS_MTH_ACT_GAS_VOL".
			if (isQualified)
			{
				_prefix = (prefix ?? String.Empty) + "TOTALS_MTH_";
			}
			else
			{
				// Unqualified mode uses the caller's prefix alone, with no tag. A null prefix is
				// treated as empty, so the names are the bare suffixes such as "ACT_GAS_VOL".
				_prefix = prefix ?? String.Empty;
			}

			// Every column gets -1 as its second DbColRef argument; only the name differs from
			// column to column.
			act_gas_vol = new DbColRef(_prefix + "ACT_GAS_VOL", -1);
			act_oil_vol = new DbColRef(_prefix + "ACT_OIL_VOL", -1);
			act_wat_vol = new DbColRef(_prefix + "ACT_WAT_VOL", -1);
			close_oil_inv = new DbColRef(_prefix + "CLOSE_OIL_INV", -1);
			close_water_inv = new DbColRef(_prefix + "CLOSE_WATER_INV", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			disp_wat_vol = new DbColRef(_prefix + "DISP_WAT_VOL", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			flare_gas_vol = new DbColRef(_prefix + "FLARE_GAS_VOL", -1);
			fuel_gas_vol = new DbColRef(_prefix + "FUEL_GAS_VOL", -1);
			inj_gas_vol = new DbColRef(_prefix + "INJ_GAS_VOL", -1);
			inj_wat_vol = new DbColRef(_prefix + "INJ_WAT_VOL", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			open_oil_inv = new DbColRef(_prefix + "OPEN_OIL_INV", -1);
			open_water_inv = new DbColRef(_prefix + "OPEN_WATER_INV", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			prod_boe_rate = new DbColRef(_prefix + "PROD_BOE_RATE", -1);
			prod_boe_vol = new DbColRef(_prefix + "PROD_BOE_VOL", -1);
			prod_gas_rate = new DbColRef(_prefix + "PROD_GAS_RATE", -1);
			prod_gas_vol = new DbColRef(_prefix + "PROD_GAS_VOL", -1);
			prod_oil_rate = new DbColRef(_prefix + "PROD_OIL_RATE", -1);
			prod_oil_vol = new DbColRef(_prefix + "PROD_OIL_VOL", -1);
			prod_wat_rate = new DbColRef(_prefix + "PROD_WAT_RATE", -1);
			prod_wat_vol = new DbColRef(_prefix + "PROD_WAT_VOL", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			sales_gas_vol = new DbColRef(_prefix + "SALES_GAS_VOL", -1);
			sales_oil_vol = new DbColRef(_prefix + "SALES_OIL_VOL", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			vent_gas_vol = new DbColRef(_prefix + "VENT_GAS_VOL", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			oil_density = new DbColRef(_prefix + "OIL_DENSITY", -1);
			gas_density = new DbColRef(_prefix + "GAS_DENSITY", -1);
			flow_time = new DbColRef(_prefix + "FLOW_TIME", -1);
			prod_days = new DbColRef(_prefix + "PROD_DAYS", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			vol_heat = new DbColRef(_prefix + "VOL_HEAT", -1);

			// The registration order here departs slightly from the assignment order above
			// (prod_days is added before flow_time). Each of the 41 columns is still added exactly
			// once.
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
			_AddColumnToHash(version);
			_AddColumnToHash(oil_density);
			_AddColumnToHash(gas_density);
			_AddColumnToHash(prod_days);
			_AddColumnToHash(flow_time);
			_AddColumnToHash(update_source);
			_AddColumnToHash(vol_heat);
			// The table step comes after every registration. A null table skips it, and each
			// column keeps only its name and -1 from above.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
	}
}
