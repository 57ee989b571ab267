/*
 * Creates one DbColRef for each column of the SepaRead table and names each by joining a prefix,
 * computed once, to the column name. All of them are registered with the base DbColRefContainer.
 * The three-argument constructor runs _PreConstruct, sets _prefix, assigns every field, and calls
 * _AddColumnToHash for each. It calls _SetColumnReferences only when a DataTable is given. The
 * short constructor has no default for prefix, so callers always pass one, even if it is null.
 */
using System.Data;

//============================================================================
// This file was generated with Database Interface Generator
//
// Velroren.AvocetVM.Data.ColRef.SepaReadColRef provides common 
// references to database table columns which represent data fields used in LINQ 
// and SQL queries.
//============================================================================

namespace Velroren.AvocetVM.Data.ColRef
{
	/// <summary>
	/// Container class of DbColRef types for columns in SepaRead.
	/// </summary>
	public  class SepaReadColRef : DbColRefContainer
	{
		/// <summary>
		/// Public references, one per column. Each field is null until the constructor assigns it.
		/// </summary>
		public DbColRef bsw_frac;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef gas_density;
		public DbColRef gas_mass_rt;
		public DbColRef gas_vol_rt;
		public DbColRef if_level;
		public DbColRef if_level_2;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef oil_density;
		public DbColRef oil_mass_rt;
		public DbColRef oil_vol_rt;
		public DbColRef period;
		public DbColRef pressure;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef sand_mass;
		public DbColRef sand_vol;
		public DbColRef start_datetime;
		public DbColRef temperature;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef wat_density;
		public DbColRef wat_mass_rt;
		public DbColRef wat_vol_rt;

		/// <summary>
		/// Computed prefix that the constructor joins to every column name.
		/// </summary>
		string _prefix;

		/// <summary>
		/// Initializes a new instance of the SepaReadColRef class.
		/// </summary>
		public SepaReadColRef(bool isQualified, string prefix) : this(null, isQualified, prefix) {}

		/// <summary>
		/// A null dt is allowed and skips the final binding step. The short constructor always
		/// passes null here.
		/// </summary>
		public SepaReadColRef(DataTable dt, bool isQualified, string prefix) 
		{
			_PreConstruct(); // From DbColRefContainer

			// Qualified names add a fixed "SEPA_READ_" after the caller prefix. Prefix "A_" gives
			// "A_SEPA_READ_", so the first column is named "A_SEPA_READ_BSW_FRAC", and a null
			// prefix gives just "SEPA_READ_".
			if (isQualified)
			{
				_prefix = (prefix   ?? string.Empty) + "SEPA_READ_";
			}
			else
			{
				// Unqualified names use the prefix alone, or an empty string for null, so with no
				// prefix the columns keep bare names such as "BSW_FRAC".
				_prefix = prefix ?? string.Empty;
			}
			
			// Every column follows the same pattern: _prefix followed by the upper-case column
			// name.
			bsw_frac = new DbColRef(_prefix + "BSW_FRAC", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			gas_density = new DbColRef(_prefix + "GAS_DENSITY", -1);
			gas_mass_rt = new DbColRef(_prefix + "GAS_MASS_RT", -1);
			gas_vol_rt = new DbColRef(_prefix + "GAS_VOL_RT", -1);
			if_level = new DbColRef(_prefix + "IF_LEVEL", -1);
			if_level_2 = new DbColRef(_prefix + "IF_LEVEL_2", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			oil_density = new DbColRef(_prefix + "OIL_DENSITY", -1);
			oil_mass_rt = new DbColRef(_prefix + "OIL_MASS_RT", -1);
			oil_vol_rt = new DbColRef(_prefix + "OIL_VOL_RT", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			pressure = new DbColRef(_prefix + "PRESSURE", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			sand_mass = new DbColRef(_prefix + "SAND_MASS", -1);
			sand_vol = new DbColRef(_prefix + "SAND_VOL", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			temperature = new DbColRef(_prefix + "TEMPERATURE", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			wat_density = new DbColRef(_prefix + "WAT_DENSITY", -1);
			wat_mass_rt = new DbColRef(_prefix + "WAT_MASS_RT", -1);
			wat_vol_rt = new DbColRef(_prefix + "WAT_VOL_RT", -1);
			

			// Registration comes after creation, so each call receives an assigned field. A new
			// column needs a line in both lists.
			_AddColumnToHash(bsw_frac);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(gas_density);
			_AddColumnToHash(gas_mass_rt);
			_AddColumnToHash(gas_vol_rt);
			_AddColumnToHash(if_level);
			_AddColumnToHash(if_level_2);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(oil_density);
			_AddColumnToHash(oil_mass_rt);
			_AddColumnToHash(oil_vol_rt);
			_AddColumnToHash(period);
			_AddColumnToHash(pressure);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sand_mass);
			_AddColumnToHash(sand_vol);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(temperature);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(wat_density);
			_AddColumnToHash(wat_mass_rt);
			_AddColumnToHash(wat_vol_rt);


			
			
			// Binding runs only after every column is registered, and only when a table was
			// supplied.
			if (dt != null) {
				_SetColumnReferences(dt);
			}
		} // end of ctor

	} // end of SepaReadColRef
} // end of Velroren.AvocetVM.Data.ColRef
