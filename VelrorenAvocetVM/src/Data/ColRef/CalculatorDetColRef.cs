/*
 * Maps the columns of a calculator detail row set, including eight SRC_ columns and UNIQUE_ID, to
 * named DbColRef fields built from a prefix. Its constructors and Initialize override route to
 * _Initialize, which follows the same steps as the other containers: compute the prefix, create,
 * register, then bind a non-null table. The parameterless constructor leaves every field null
 * until Initialize runs.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class CalculatorDetColRef : DbColRefContainer
	{
		/// <summary>
		/// Builds nothing. Every column field stays null until Initialize is called.
		/// </summary>
		public CalculatorDetColRef() : base()
		{
		}
		
		/// <summary>
		/// Passes "CALCULATOR_DET_" from _typeName as the qualifier.
		/// </summary>
		public CalculatorDetColRef(bool isQualified, string prefix) : base()
		{
			_Initialize(null, isQualified, _typeName + "_", prefix);
		}
		
		/// <summary>
		/// A null qualifier gets no default here. With isQualified true and prefix "d.", names
		/// become "d.UNIQUE_ID", because concatenating null adds nothing.
		/// </summary>
		public CalculatorDetColRef(bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(null, isQualified, qualifier, prefix);
		}
		
		public CalculatorDetColRef(DataTable table, bool isQualified, string prefix) : base()
		{
			_Initialize(table, isQualified, _typeName + "_", prefix);
		}
		
		public CalculatorDetColRef(DataTable table, bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}

		/// <summary>
		/// The typeName argument is ignored. Each call creates fresh DbColRef objects for every
		/// field.
		/// </summary>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			// Runs before the prefix is computed and before any column is created.
			_PreConstruct();

			if (isQualified)
			{
				// A null prefix counts as empty. With prefix "d.", the default qualifier and
				// isQualified true, unique_id becomes "d.CALCULATOR_DET_UNIQUE_ID".
				_prefix = (prefix != null ? prefix : string.Empty) + qualifier;
			}
			else
			{
				// The unqualified branch ignores the qualifier entirely, so "d." gives
				// "d.SRC_VAR".
				_prefix = prefix != null ? prefix : string.Empty;
			}

			// Creates 23 columns, each named _prefix plus the upper-case column name, with -1 as
			// the second argument.
			calc_id = new DbColRef(_prefix + "CALC_ID", -1);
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
			src_max_date = new DbColRef(_prefix + "SRC_MAX_DATE", -1);
			src_max_val = new DbColRef(_prefix + "SRC_MAX_VAL", -1);
			src_min_date = new DbColRef(_prefix + "SRC_MIN_DATE", -1);
			src_min_val = new DbColRef(_prefix + "SRC_MIN_VAL", -1);
			src_prop = new DbColRef(_prefix + "SRC_PROP", -1);
			src_type = new DbColRef(_prefix + "SRC_TYPE", -1);
			src_uom = new DbColRef(_prefix + "SRC_UOM", -1);
			src_var = new DbColRef(_prefix + "SRC_VAR", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			unique_id = new DbColRef(_prefix + "UNIQUE_ID", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);

			// Registers all 23 columns in creation order. A new column needs both lines.
			_AddColumnToHash(calc_id);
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
			_AddColumnToHash(src_max_date);
			_AddColumnToHash(src_max_val);
			_AddColumnToHash(src_min_date);
			_AddColumnToHash(src_min_val);
			_AddColumnToHash(src_prop);
			_AddColumnToHash(src_type);
			_AddColumnToHash(src_uom);
			_AddColumnToHash(src_var);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(unique_id);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			
			// The table is bound only after registration, and only when it is non-null.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}

		/// <summary>
		/// These fields are assigned only by _Initialize.
		/// </summary>
		public DbColRef calc_id;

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

		public DbColRef src_max_date;

		public DbColRef src_max_val;

		public DbColRef src_min_date;

		public DbColRef src_min_val;

		public DbColRef src_prop;

		public DbColRef src_type;

		public DbColRef src_uom;

		public DbColRef src_var;

		public DbColRef start_datetime;

		public DbColRef unique_id;

		public DbColRef update_source;

		public DbColRef version;
		
		private string _prefix;
		
		/// <summary>
		/// Supplies the default qualifier "CALCULATOR_DET_" used by the constructors that take no
		/// qualifier.
		/// </summary>
		private const string _typeName = "CALCULATOR_DET";
	}
}
