// ReSharper disable All

namespace Velroren.AvocetVM.Data.ColRef
{
	using System.Data;

	/// <summary>
	/// Builds one named column reference for each COMP_ANALYSIS column, registers each one with the
	/// base container, and can bind them all to a DataTable. Every public constructor and
	/// Initialize pass their arguments to _Initialize. _Initialize computes _prefix, creates every
	/// public field as a DbColRef, registers each field through _AddColumnToHash, and calls
	/// _SetColumnReferences only when a table is supplied. Callers then reach individual columns
	/// through the public fields. The parameterless constructor creates nothing, so Initialize must
	/// run before any field is read, or the fields are still null.
	/// </summary>
	public class CompAnalysisColRef : DbColRefContainer
	{
		/// <summary>
		/// Holds "COMP_ANALYSIS", but the constructors that default the qualifier pass the literal
		/// "COMP_ANALYSIS_" instead of reading this constant, so editing the constant alone changes
		/// no column name.
		/// </summary>
		private const string _typeName = "COMP_ANALYSIS";

		/// <summary>
		/// Leaves every column field null; a caller must follow this with Initialize before using
		/// any field.
		/// </summary>
		public CompAnalysisColRef() { }
		/// <summary>
		/// Defaults the qualifier to "COMP_ANALYSIS_", which matters only when isQualified is true;
		/// no table is passed, so no binding step runs.
		/// </summary>
		public CompAnalysisColRef(bool isQualified, string prefix)
		{
			_Initialize(null, isQualified, "COMP_ANALYSIS_", prefix);
		}
		/// <summary>
		/// Uses the caller's qualifier exactly as given, with no underscore added, so it must carry
		/// its own separator: qualifier "CA_" with prefix "T." gives "T.CA_DB_ID" when qualified.
		/// </summary>
		public CompAnalysisColRef(bool isQualified, string qualifier, string prefix)
		{
			_Initialize(null, isQualified, qualifier, prefix);
		}
		/// <summary>
		/// Uses the same default qualifier as the two-argument form but passes the table along, so
		/// _Initialize ends by calling _SetColumnReferences when the table is non-null.
		/// </summary>
		public CompAnalysisColRef(DataTable table, bool isQualified, string prefix)
		{
			_Initialize(table, isQualified, "COMP_ANALYSIS_", prefix);
		}
		public CompAnalysisColRef(DataTable table, bool isQualified, string qualifier, string prefix)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		/// <summary>
		/// Entry point for instances made with the parameterless constructor; the typeName argument
		/// is never read, so any type text must already be part of qualifier. Calling it again
		/// reruns _PreConstruct and replaces every field with a new DbColRef object.
		/// </summary>
		public override void Initialize(DataTable table, bool isQualified, string qualifier, string prefix, string typeName)
		{
			_Initialize(table, isQualified, qualifier, prefix);
		}
		/// <summary>
		/// Shared body of every construction path, with a fixed order of steps: _PreConstruct, the
		/// prefix, field creation, registration, and then optional table binding.
		/// </summary>
		private void _Initialize(DataTable dt, bool isQualified, string qualifier, string prefix)
		{
			// Runs before any field is created or registered, so whatever base-class state it
			// prepares is already in place for the _AddColumnToHash calls below.
			_PreConstruct();
			// Qualified names put the qualifier after the prefix: prefix "T." with qualifier
			// "COMP_ANALYSIS_" gives _prefix "T.COMP_ANALYSIS_". A null prefix or qualifier counts
			// as empty, so if both are null, _prefix is empty.
			if (isQualified)
			{
				_prefix = (prefix    ?? string.Empty) + (qualifier    ?? string.Empty);
			}
			else
			{
				// Unqualified names ignore the qualifier entirely: prefix "T." gives "T.", and a
				// null prefix gives bare column names such as "DB_ID".
				_prefix =  prefix    ?? string.Empty;
			}
			// Each name is _prefix followed by fixed column text, and each ref is built with -1 as
			// its second argument. The text is used verbatim, including the mixed case of "Ar_"
			// and "He_", so with _prefix "T.COMP_ANALYSIS_" this ref is named
			// "T.COMP_ANALYSIS_Ar_MASS_FRAC".
			ar_mass_frac = new DbColRef(_prefix + "Ar_MASS_FRAC", -1);
			ar_mol_frac = new DbColRef(_prefix + "Ar_MOL_FRAC", -1);
			c1_mass_frac = new DbColRef(_prefix + "C1_MASS_FRAC", -1);
			c1_mol_frac = new DbColRef(_prefix + "C1_MOL_FRAC", -1);
			c1_yield = new DbColRef(_prefix + "C1_YIELD", -1);
			c10_mass_frac = new DbColRef(_prefix + "C10_MASS_FRAC", -1);
			c10_mol_frac = new DbColRef(_prefix + "C10_MOL_FRAC", -1);
			c10_yield = new DbColRef(_prefix + "C10_YIELD", -1);
			c2_mass_frac = new DbColRef(_prefix + "C2_MASS_FRAC", -1);
			c2_mol_frac = new DbColRef(_prefix + "C2_MOL_FRAC", -1);
			c2_yield = new DbColRef(_prefix + "C2_YIELD", -1);
			c3_mass_frac = new DbColRef(_prefix + "C3_MASS_FRAC", -1);
			c3_mol_frac = new DbColRef(_prefix + "C3_MOL_FRAC", -1);
			c3_yield = new DbColRef(_prefix + "C3_YIELD", -1);
			c6_mass_frac = new DbColRef(_prefix + "C6_MASS_FRAC", -1);
			c6_mol_frac = new DbColRef(_prefix + "C6_MOL_FRAC", -1);
			c6_yield = new DbColRef(_prefix + "C6_YIELD", -1);
			c7_mass_frac = new DbColRef(_prefix + "C7_MASS_FRAC", -1);
			c7_mol_frac = new DbColRef(_prefix + "C7_MOL_FRAC", -1);
			c7_yield = new DbColRef(_prefix + "C7_YIELD", -1);
			c8_mass_frac = new DbColRef(_prefix + "C8_MASS_FRAC", -1);
			c8_mol_frac = new DbColRef(_prefix + "C8_MOL_FRAC", -1);
			c8_yield = new DbColRef(_prefix + "C8_YIELD", -1);
			c9_mass_frac = new DbColRef(_prefix + "C9_MASS_FRAC", -1);
			c9_mol_frac = new DbColRef(_prefix + "C9_MOL_FRAC", -1);
			c9_yield = new DbColRef(_prefix + "C9_YIELD", -1);
			co_mass_frac = new DbColRef(_prefix + "CO_MASS_FRAC", -1);
			co_mol_frac = new DbColRef(_prefix + "CO_MOL_FRAC", -1);
			co2_mass_frac = new DbColRef(_prefix + "CO2_MASS_FRAC", -1);
			co2_mol_frac = new DbColRef(_prefix + "CO2_MOL_FRAC", -1);
			cp_mass_frac = new DbColRef(_prefix + "CP_MASS_FRAC", -1);
			cp_mol_frac = new DbColRef(_prefix + "CP_MOL_FRAC", -1);
			cp_yield = new DbColRef(_prefix + "CP_YIELD", -1);
			create_source = new DbColRef(_prefix + "CREATE_SOURCE", -1);
			db_id = new DbColRef(_prefix + "DB_ID", -1);
			end_datetime = new DbColRef(_prefix + "END_DATETIME", -1);
			event_type = new DbColRef(_prefix + "EVENT_TYPE", -1);
			h2_mass_frac = new DbColRef(_prefix + "H2_MASS_FRAC", -1);
			h2_mol_frac = new DbColRef(_prefix + "H2_MOL_FRAC", -1);
			h2o_mass_frac = new DbColRef(_prefix + "H2O_MASS_FRAC", -1);
			h2o_mol_frac = new DbColRef(_prefix + "H2O_MOL_FRAC", -1);
			h2s_mass_frac = new DbColRef(_prefix + "H2S_MASS_FRAC", -1);
			h2s_mol_frac = new DbColRef(_prefix + "H2S_MOL_FRAC", -1);
			he_mass_frac = new DbColRef(_prefix + "He_MASS_FRAC", -1);
			he_mol_frac = new DbColRef(_prefix + "He_MOL_FRAC", -1);
			ic4_mass_frac = new DbColRef(_prefix + "IC4_MASS_FRAC", -1);
			ic4_mol_frac = new DbColRef(_prefix + "IC4_MOL_FRAC", -1);
			ic4_yield = new DbColRef(_prefix + "IC4_YIELD", -1);
			ic5_mass_frac = new DbColRef(_prefix + "IC5_MASS_FRAC", -1);
			ic5_mol_frac = new DbColRef(_prefix + "IC5_MOL_FRAC", -1);
			ic5_yield = new DbColRef(_prefix + "IC5_YIELD", -1);
			item_id = new DbColRef(_prefix + "ITEM_ID", -1);
			last_updt_date = new DbColRef(_prefix + "LAST_UPDT_DATE", -1);
			last_updt_user = new DbColRef(_prefix + "LAST_UPDT_USER", -1);
			mass_frac_sum = new DbColRef(_prefix + "MASS_FRAC_SUM", -1);
			mol_frac_sum = new DbColRef(_prefix + "MOL_FRAC_SUM", -1);
			n2_mass_frac = new DbColRef(_prefix + "N2_MASS_FRAC", -1);
			n2_mol_frac = new DbColRef(_prefix + "N2_MOL_FRAC", -1);
			nc4_mass_frac = new DbColRef(_prefix + "NC4_MASS_FRAC", -1);
			nc4_mol_frac = new DbColRef(_prefix + "NC4_MOL_FRAC", -1);
			nc4_yield = new DbColRef(_prefix + "NC4_YIELD", -1);
			nc5_mass_frac = new DbColRef(_prefix + "NC5_MASS_FRAC", -1);
			nc5_mol_frac = new DbColRef(_prefix + "NC5_MOL_FRAC", -1);
			nc5_yield = new DbColRef(_prefix + "NC5_YIELD", -1);
			o2_mass_frac = new DbColRef(_prefix + "O2_MASS_FRAC", -1);
			o2_mol_frac = new DbColRef(_prefix + "O2_MOL_FRAC", -1);
			period = new DbColRef(_prefix + "PERIOD", -1);
			row_id = new DbColRef(_prefix + "ROW_ID", -1);
			row_status = new DbColRef(_prefix + "ROW_STATUS", -1);
			sample_id = new DbColRef(_prefix + "SAMPLE_ID", -1);
			start_datetime = new DbColRef(_prefix + "START_DATETIME", -1);
			update_source = new DbColRef(_prefix + "UPDATE_SOURCE", -1);
			version = new DbColRef(_prefix + "VERSION", -1);
			yield_sum = new DbColRef(_prefix + "YIELD_SUM", -1);
			// Registration must come after creation, because each call receives the field's
			// current object. A field declared and constructed but missing from this list is never
			// registered with the container.
			_AddColumnToHash(ar_mass_frac);
			_AddColumnToHash(ar_mol_frac);
			_AddColumnToHash(c1_mass_frac);
			_AddColumnToHash(c1_mol_frac);
			_AddColumnToHash(c1_yield);
			_AddColumnToHash(c10_mass_frac);
			_AddColumnToHash(c10_mol_frac);
			_AddColumnToHash(c10_yield);
			_AddColumnToHash(c2_mass_frac);
			_AddColumnToHash(c2_mol_frac);
			_AddColumnToHash(c2_yield);
			_AddColumnToHash(c3_mass_frac);
			_AddColumnToHash(c3_mol_frac);
			_AddColumnToHash(c3_yield);
			_AddColumnToHash(c6_mass_frac);
			_AddColumnToHash(c6_mol_frac);
			_AddColumnToHash(c6_yield);
			_AddColumnToHash(c7_mass_frac);
			_AddColumnToHash(c7_mol_frac);
			_AddColumnToHash(c7_yield);
			_AddColumnToHash(c8_mass_frac);
			_AddColumnToHash(c8_mol_frac);
			_AddColumnToHash(c8_yield);
			_AddColumnToHash(c9_mass_frac);
			_AddColumnToHash(c9_mol_frac);
			_AddColumnToHash(c9_yield);
			_AddColumnToHash(co_mass_frac);
			_AddColumnToHash(co_mol_frac);
			_AddColumnToHash(co2_mass_frac);
			_AddColumnToHash(co2_mol_frac);
			_AddColumnToHash(cp_mass_frac);
			_AddColumnToHash(cp_mol_frac);
			_AddColumnToHash(cp_yield);
			_AddColumnToHash(create_source);
			_AddColumnToHash(db_id);
			_AddColumnToHash(end_datetime);
			_AddColumnToHash(event_type);
			_AddColumnToHash(h2_mass_frac);
			_AddColumnToHash(h2_mol_frac);
			_AddColumnToHash(h2o_mass_frac);
			_AddColumnToHash(h2o_mol_frac);
			_AddColumnToHash(h2s_mass_frac);
			_AddColumnToHash(h2s_mol_frac);
			_AddColumnToHash(he_mass_frac);
			_AddColumnToHash(he_mol_frac);
			_AddColumnToHash(ic4_mass_frac);
			_AddColumnToHash(ic4_mol_frac);
			_AddColumnToHash(ic4_yield);
			_AddColumnToHash(ic5_mass_frac);
			_AddColumnToHash(ic5_mol_frac);
			_AddColumnToHash(ic5_yield);
			_AddColumnToHash(item_id);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(mass_frac_sum);
			_AddColumnToHash(mol_frac_sum);
			_AddColumnToHash(n2_mass_frac);
			_AddColumnToHash(n2_mol_frac);
			_AddColumnToHash(nc4_mass_frac);
			_AddColumnToHash(nc4_mol_frac);
			_AddColumnToHash(nc4_yield);
			_AddColumnToHash(nc5_mass_frac);
			_AddColumnToHash(nc5_mol_frac);
			_AddColumnToHash(nc5_yield);
			_AddColumnToHash(o2_mass_frac);
			_AddColumnToHash(o2_mol_frac);
			_AddColumnToHash(period);
			_AddColumnToHash(row_id);
			_AddColumnToHash(row_status);
			_AddColumnToHash(sample_id);
			_AddColumnToHash(start_datetime);
			_AddColumnToHash(update_source);
			_AddColumnToHash(version);
			_AddColumnToHash(yield_sum);
			// With a null table the container holds names only and no binding is done; binding
			// runs last, after every column has been registered.
			if (dt != null)
			{
				_SetColumnReferences(dt);
			}
		}
		/// <summary>
		/// Public column handles, each assigned only in _Initialize. To add a column, declare its
		/// field here, construct it with its name above, and register it with _AddColumnToHash.
		/// </summary>
		public DbColRef ar_mass_frac;
		public DbColRef ar_mol_frac;
		public DbColRef c1_mass_frac;
		public DbColRef c1_mol_frac;
		public DbColRef c1_yield;
		public DbColRef c10_mass_frac;
		public DbColRef c10_mol_frac;
		public DbColRef c10_yield;
		public DbColRef c2_mass_frac;
		public DbColRef c2_mol_frac;
		public DbColRef c2_yield;
		public DbColRef c3_mass_frac;
		public DbColRef c3_mol_frac;
		public DbColRef c3_yield;
		public DbColRef c6_mass_frac;
		public DbColRef c6_mol_frac;
		public DbColRef c6_yield;
		public DbColRef c7_mass_frac;
		public DbColRef c7_mol_frac;
		public DbColRef c7_yield;
		public DbColRef c8_mass_frac;
		public DbColRef c8_mol_frac;
		public DbColRef c8_yield;
		public DbColRef c9_mass_frac;
		public DbColRef c9_mol_frac;
		public DbColRef c9_yield;
		public DbColRef co_mass_frac;
		public DbColRef co_mol_frac;
		public DbColRef co2_mass_frac;
		public DbColRef co2_mol_frac;
		public DbColRef cp_mass_frac;
		public DbColRef cp_mol_frac;
		public DbColRef cp_yield;
		public DbColRef create_source;
		public DbColRef db_id;
		public DbColRef end_datetime;
		public DbColRef event_type;
		public DbColRef h2_mass_frac;
		public DbColRef h2_mol_frac;
		public DbColRef h2o_mass_frac;
		public DbColRef h2o_mol_frac;
		public DbColRef h2s_mass_frac;
		public DbColRef h2s_mol_frac;
		public DbColRef he_mass_frac;
		public DbColRef he_mol_frac;
		public DbColRef ic4_mass_frac;
		public DbColRef ic4_mol_frac;
		public DbColRef ic4_yield;
		public DbColRef ic5_mass_frac;
		public DbColRef ic5_mol_frac;
		public DbColRef ic5_yield;
		public DbColRef item_id;
		public DbColRef last_updt_date;
		public DbColRef last_updt_user;
		public DbColRef mass_frac_sum;
		public DbColRef mol_frac_sum;
		public DbColRef n2_mass_frac;
		public DbColRef n2_mol_frac;
		public DbColRef nc4_mass_frac;
		public DbColRef nc4_mol_frac;
		public DbColRef nc4_yield;
		public DbColRef nc5_mass_frac;
		public DbColRef nc5_mol_frac;
		public DbColRef nc5_yield;
		public DbColRef o2_mass_frac;
		public DbColRef o2_mol_frac;
		public DbColRef period;
		public DbColRef row_id;
		public DbColRef row_status;
		public DbColRef sample_id;
		public DbColRef start_datetime;
		public DbColRef update_source;
		public DbColRef version;
		public DbColRef yield_sum;

		/// <summary>
		/// Holds the name start shared by every column, as set by the latest _Initialize call; each
		/// field's name is built from it once, when the field is created.
		/// </summary>
		private string _prefix;
	}
}
