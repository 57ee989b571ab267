/*
 * Holds one DbColRef for each of the 35 columns of the well test extension entity. Column names
 * are built from an optional prefix and, when qualified, the WELL_TEST_EXT_ table prefix. The
 * constructor creates every reference with index -1 and registers each through _AddColumnToHash
 * from the DbColRefContainer base. Only when a DataTable is supplied does it call
 * _SetColumnReferences with that table; without one, the references carry names only.
 */
#pragma warning disable

using System;
using System.Data.Common;
using System.Linq;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.OGStandard.Data.ColRef
{
	/// <summary>
	/// Class containing table and view references for wellTestExt entity.
	/// </summary>
	public class WellTestExtColRef : DbColRefContainer
	{
		/// <summary>
		/// These are the test measurement columns; each field's upper-cased name is its column
		/// suffix, so casing_gas_vol maps to CASING_GAS_VOL.
		/// </summary>
		public DbColRef casing_gas_vol;
		public DbColRef casing_press;
		public DbColRef chlorine;
		public DbColRef close_reading;
		public DbColRef csg_coefficient;
		public DbColRef csg_diff_root;
		public DbColRef csg_stat_root;
		public DbColRef gross_less_rate;
		public DbColRef gross_vol_rate;
		public DbColRef jar_volume;
		public DbColRef jar_water;
		public DbColRef open_reading;
		public DbColRef power_fluid;
		public DbColRef power_fluid_cut;
		public DbColRef pump_spm;
		public DbColRef sulphur;
		public DbColRef test_trap_cut;
		public DbColRef tbg_coefficient;
		public DbColRef tbg_diff_root;
		public DbColRef tbg_stat_root;
		public DbColRef tubing_gas_vol;
		public DbColRef tubing_press;
		/// <summary>
		/// These are the common row bookkeeping columns (source, identity, time range, status,
		/// version), built and registered the same way as the measurement columns.
		/// </summary>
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
		/// <summary>
		/// The prefix is computed once in the constructor and prepended to every column name. It
		/// must be set before any DbColRef is built, which is why it is assigned first.
		/// </summary>
		private string _prefix;

		/// <summary>
		/// Constructor that does not use a data table. In this way, column
		/// references are not bound to table columns.
		/// </summary>
		/// <param name="isQualified">Are the column names qualified with table name?</param>
		/// <param name="prefix">String to prefix to column.</param>
		public WellTestExtColRef(bool isQualified, string prefix)
			: this(null, isQualified, prefix)
		{ }

		/// <summary>
		/// Constructor that extracts column names from the DataTable object.
		/// </summary>
		/// <param name="dt">The SQLite data table.</param>
		/// <param name="isQualified">Are the column names qualified with table name?</param>
		/// <param name="prefix">String to prefix to column.</param>
		public WellTestExtColRef(System.Data.DataTable dt, bool isQualified, string prefix)
		{
			// _PreConstruct runs before the prefix or any column reference exists.
			this._PreConstruct();
			// A null prefix counts as empty. In the qualified case, prefix "T." gives
			// "T.WELL_TEST_EXT_" and columns such as "T.WELL_TEST_EXT_PERIOD"; unqualified with a
			// null prefix gives bare names such as "PERIOD".
			if (isQualified)
				_prefix = (prefix ?? string.Empty) + "WELL_TEST_EXT_";
			else
				_prefix = prefix ?? string.Empty;

			// Every reference gets -1 as its index, so only the name identifies the column until a
			// table is bound.
			casing_gas_vol = new DbColRef(_prefix + "CASING_GAS_VOL", -1);
			casing_press = new DbColRef(_prefix + "CASING_PRESS", -1);
			chlorine = new DbColRef(_prefix + "CHLORINE", -1);
			close_reading = new DbColRef(_prefix + "CLOSE_READING", -1);
			csg_coefficient = new DbColRef(_prefix + "CSG_COEFFICIENT", -1);
			csg_diff_root = new DbColRef(_prefix + "CSG_DIFF_ROOT", -1);
			csg_stat_root = new DbColRef(_prefix + "CSG_STAT_ROOT", -1);
			gross_less_rate = new DbColRef(_prefix + "GROSS_LESS_RATE", -1);
			gross_vol_rate = new DbColRef(_prefix + "GROSS_VOL_RATE", -1);
			jar_volume = new DbColRef(_prefix + "JAR_VOLUME", -1);
			jar_water = new DbColRef(_prefix + "JAR_WATER", -1);
			open_reading = new DbColRef(_prefix + "OPEN_READING", -1);
			power_fluid = new DbColRef(_prefix + "POWER_FLUID", -1);
			power_fluid_cut = new DbColRef(_prefix + "POWER_FLUID_CUT", -1);
			pump_spm = new DbColRef(_prefix + "PUMP_SPM", -1);
			sulphur = new DbColRef(_prefix + "SULPHUR", -1);
			test_trap_cut = new DbColRef(_prefix + "TEST_TRAP_CUT", -1);
			tbg_coefficient = new DbColRef(_prefix + "TBG_COEFFICIENT", -1);
			tbg_diff_root = new DbColRef(_prefix + "TBG_DIFF_ROOT", -1);
			tbg_stat_root = new DbColRef(_prefix + "TBG_STAT_ROOT", -1);
			tubing_gas_vol = new DbColRef(_prefix + "TUBING_GAS_VOL", -1);
			tubing_press = new DbColRef(_prefix + "TUBING_PRESS", -1);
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

			// Each field is registered here in declaration order. A new column needs a field, a
			// construction line and a registration line; without the registration it is never
			// added to the container.
			this._AddColumnToHash(this.casing_gas_vol);
			this._AddColumnToHash(this.casing_press);
			this._AddColumnToHash(this.chlorine);
			this._AddColumnToHash(this.close_reading);
			this._AddColumnToHash(this.csg_coefficient);
			this._AddColumnToHash(this.csg_diff_root);
			this._AddColumnToHash(this.csg_stat_root);
			this._AddColumnToHash(this.gross_less_rate);
			this._AddColumnToHash(this.gross_vol_rate);
			this._AddColumnToHash(this.jar_volume);
			this._AddColumnToHash(this.jar_water);
			this._AddColumnToHash(this.open_reading);
			this._AddColumnToHash(this.power_fluid);
			this._AddColumnToHash(this.power_fluid_cut);
			this._AddColumnToHash(this.pump_spm);
			this._AddColumnToHash(this.sulphur);
			this._AddColumnToHash(this.test_trap_cut);
			this._AddColumnToHash(this.tbg_coefficient);
			this._AddColumnToHash(this.tbg_diff_root);
			this._AddColumnToHash(this.tbg_stat_root);
			this._AddColumnToHash(this.tubing_gas_vol);
			this._AddColumnToHash(this.tubing_press);
			this._AddColumnToHash(this.create_source);
			this._AddColumnToHash(this.db_id);
			this._AddColumnToHash(this.end_datetime);
			this._AddColumnToHash(this.event_type);
			this._AddColumnToHash(this.item_id);
			this._AddColumnToHash(this.last_updt_date);
			this._AddColumnToHash(this.last_updt_user);
			this._AddColumnToHash(this.period);
			this._AddColumnToHash(this.row_id);
			this._AddColumnToHash(this.row_status);
			this._AddColumnToHash(this.start_datetime);
			this._AddColumnToHash(this.update_source);
			this._AddColumnToHash(this.version);

			// Binding comes last, so it runs with every reference already created and registered;
			// the table-less constructor passes null and skips this step.
			if (dt != null)
				this._SetColumnReferences(dt);
		}
	}
}
