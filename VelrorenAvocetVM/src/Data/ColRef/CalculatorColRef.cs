/*
 * Maps the columns of a calculator row set to named DbColRef fields built from a caller-chosen
 * prefix. The columns include nine numbered COEFF columns and several base columns paired with a
 * _UOM column. Every constructor except the parameterless one, and the Initialize override, route
 * to _Initialize. _Initialize sets the prefix, creates one DbColRef per column, registers each
 * through _AddColumnToHash, and passes the table to _SetColumnReferences when one is given. The
 * parameterless constructor builds nothing, so its fields stay null until Initialize is called.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class CalculatorColRef : DbColRefContainer
	{
		/// <summary>
		/// Creates no columns and registers nothing, so every DbColRef field is null until
		/// Initialize is called.
		/// </summary>
		public CalculatorColRef() : base()
		{
		}
		
		/// <summary>
		/// Supplies "CALCULATOR_" from _typeName as the qualifier. With isQualified true and prefix
		/// "c.", output becomes "c.CALCULATOR_OUTPUT".
		/// </summary>
		public CalculatorColRef(bool isQualified, string prefix) : base()
		{
			_Initialize(null, isQualified, _typeName + "_", prefix);
		}
		
		/// <summary>
		/// The caller supplies the qualifier here, and _Initialize uses it to build the qualified
		/// prefix.
		/// </summary>
		public CalculatorColRef(bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(null, isQualified, qualifier, prefix);
		}
		
		/// <summary>
		/// Uses the same default qualifier as the two-argument constructor, but binds the table at
		/// the end of _Initialize.
		/// </summary>
		public CalculatorColRef(DataTable table, bool isQualified, string prefix) : base()
		{
			_Initialize(table, isQualified, _typeName + "_", prefix);
		}
		
		/// <summary>
		/// A non-null qualifier replaces "CALCULATOR_" when isQualified is true. A null qualifier
		/// falls back to it inside _Initialize.
		/// </summary>
		public CalculatorColRef(DataTable table, bool isQualified, string qualifier, string prefix) : base()
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}

		/// <summary>
		/// The typeName argument is ignored; only table, isQualified, qualifier and prefix reach
		/// _Initialize. Calling this on an instance that is already built replaces every field with
		/// a new DbColRef.
		/// </summary>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			// Runs before the prefix is computed and before any column is created.
			_PreConstruct();
			
			// With isQualified true, prefix null and qualifier "X_", the name is "X_GOR". A null
			// qualifier gives "CALCULATOR_GOR". With isQualified false the qualifier is ignored
			// and the name is the prefix plus "GOR".
			if (isQualified)
			{
				_prefix = (prefix != null ? prefix : string.Empty) + (qualifier != null ? qualifier : _typeName + "_");
			}
			else
			{
				_prefix = prefix != null ? prefix : string.Empty;
			}

			// Creates 38 columns, all with -1 as the second argument and differing only in name.
			calc_func = new DbColRef(_prefix + "CALC_FUNC", -1);
			calc_id = new DbColRef(_prefix + "CALC_ID", -1);
			calc_workflow = new DbColRef(_prefix + "CALC_WORKFLOW", -1);
			coeff1 = new DbColRef(_prefix + "COEFF1", -1);
			coeff2 = new DbColRef(_prefix + "COEFF2", -1);
			coeff3 = new DbColRef(_prefix + "COEFF3", -1);
			coeff4 = new DbColRef(_prefix + "COEFF4", -1);
			coeff5 = new DbColRef(_prefix + "COEFF5", -1);
			coeff6 = new DbColRef(_prefix + "COEFF6", -1);
			coeff7 = new DbColRef(_prefix + "COEFF7", -1);
			coeff8 = new DbColRef(_prefix + "COEFF8", -1);
			coeff9 = new DbColRef(_prefix + "COEFF9", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			name = new DbColRef(_prefix + "NAME", -1);
			output = new DbColRef(_prefix + "OUTPUT", -1);
			output_uom = new DbColRef(_prefix + "OUTPUT_UOM", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			gor = new DbColRef(_prefix + "GOR", -1);
			gor_uom = new DbColRef(_prefix + "GOR_UOM", -1);
			cgr = new DbColRef(_prefix + "CGR", -1);
			cgr_uom = new DbColRef(_prefix + "CGR_UOM", -1);
			wc = new DbColRef(_prefix + "WC", -1);
			wc_uom = new DbColRef(_prefix + "WC_UOM", -1);
			wgr = new DbColRef(_prefix + "WGR", -1);
			wgr_uom = new DbColRef(_prefix + "WGR_UOM", -1);
			oiw = new DbColRef(_prefix + "OIW", -1);
			oiw_uom = new DbColRef(_prefix + "OIW_UOM", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			
			// Registers the same 38 columns in creation order. A new column needs both a creation
			// line above and a registration line here.
			_AddColumnToHash(calc_func);
			_AddColumnToHash(calc_id);
			_AddColumnToHash(calc_workflow);
			_AddColumnToHash(coeff1);
			_AddColumnToHash(coeff2);
			_AddColumnToHash(coeff3);
			_AddColumnToHash(coeff4);
			_AddColumnToHash(coeff5);
			_AddColumnToHash(coeff6);
			_AddColumnToHash(coeff7);
			_AddColumnToHash(coeff8);
			_AddColumnToHash(coeff9);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(name);
			_AddColumnToHash(output);
			_AddColumnToHash(output_uom);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(version);
			_AddColumnToHash(gor);
			_AddColumnToHash(gor_uom);
			_AddColumnToHash(cgr);
			_AddColumnToHash(cgr_uom);
			_AddColumnToHash(wc);
			_AddColumnToHash(wc_uom);
			_AddColumnToHash(wgr);
			_AddColumnToHash(wgr_uom);
			_AddColumnToHash(oiw);
			_AddColumnToHash(oiw_uom);
			_AddColumnToHash(update_source);

			// Binding runs only after every column is registered, and is skipped for a null table.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}

		/// <summary>
		/// These public fields are assigned only in _Initialize, so they are null on a
		/// parameterless-constructed instance until Initialize runs.
		/// </summary>
		public DbColRef calc_func;

		public DbColRef calc_id;

		public DbColRef calc_workflow;

		public DbColRef coeff1;

		public DbColRef coeff2;

		public DbColRef coeff3;

		public DbColRef coeff4;

		public DbColRef coeff5;

		public DbColRef coeff6;

		public DbColRef coeff7;

		public DbColRef coeff8;

		public DbColRef coeff9;

		public DbColRef create_source;

		public DbColRef db_id;

		public DbColRef end_datetime;

		public DbColRef event_type;

		public DbColRef item_id;

		public DbColRef last_updt_date;

		public DbColRef last_updt_user;

		public DbColRef name;

		public DbColRef output;

		public DbColRef output_uom;

		public DbColRef period;

		public DbColRef row_id;

		public DbColRef row_status;

		public DbColRef start_datetime;

		public DbColRef version;

		/// <summary>
		/// Each of these _UOM fields is named as its base column plus "_UOM" under the same prefix,
		/// for example "GOR_UOM" beside "GOR".
		/// </summary>
		public DbColRef gor;

		public DbColRef gor_uom;

		public DbColRef cgr;

		public DbColRef cgr_uom;

		public DbColRef wc;

		public DbColRef wc_uom;

		public DbColRef wgr;

		public DbColRef wgr_uom;

		public DbColRef oiw;

		public DbColRef oiw_uom;

		public DbColRef update_source;
		
		/// <summary>
		/// Holds the prefix computed by the most recent _Initialize call.
		/// </summary>
		private string _prefix;
		
		/// <summary>
		/// As a const it can be used in the constructor bodies before _Initialize runs. It supplies
		/// the default qualifier "CALCULATOR_".
		/// </summary>
		private const string _typeName = "CALCULATOR";
	}
}
