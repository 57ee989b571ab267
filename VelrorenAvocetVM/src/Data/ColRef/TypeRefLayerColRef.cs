/*
 * Holds DbColRef references for ten TYPE_REF_LAYER columns. These are the same column names
 * TypeRefColRef uses, differing only in the optional prefix. The constructor builds the names,
 * registers each reference with the base container, and binds them to a DataTable only when one is
 * passed.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class TypeRefLayerColRef:DbColRefContainer
	{
		public DbColRef type;
		public DbColRef property_name;
		public DbColRef valid_type;
		public DbColRef last_updt_user;
		public DbColRef last_updt_date;
		public DbColRef version;
		public DbColRef db_id;
		public DbColRef row_id;
		public DbColRef layer_name;
		public DbColRef hidden;

		/// <summary>
		/// Chains with a null table, leaving the registered references unbound.
		/// </summary>
		public TypeRefLayerColRef(bool isQualified) : this(null, isQualified) {}
		public TypeRefLayerColRef(DataTable dt, bool isQualified) {
			_PreConstruct();

			// With isQualified true each name gains TYPE_REF_LAYER_, so layer_name maps to
			// TYPE_REF_LAYER_LAYER_NAME; with false it maps to LAYER_NAME.
			string prefix = string.Empty;
			if(isQualified) {
				prefix = "TYPE_REF_LAYER_";
			}
			type = new DbColRef(prefix + "TYPE", -1);
			property_name = new DbColRef(prefix + "PROPERTY_NAME", -1);
			valid_type = new DbColRef(prefix + "VALID_TYPE", -1);
			last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
			last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
			version = new DbColRef(prefix + "VERSION", -1);
			db_id = new DbColRef(prefix + "DB_ID", -1);
			row_id = new DbColRef(prefix + "ROW_ID", -1);
			layer_name = new DbColRef(prefix + "LAYER_NAME", -1);
			hidden = new DbColRef(prefix + "HIDDEN", -1);

			// The references are registered in the order they were created, after every field has
			// its final name.
			_AddColumnToHash(type);
			_AddColumnToHash(property_name);
			_AddColumnToHash(valid_type);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(version);
			_AddColumnToHash(db_id);
			_AddColumnToHash(row_id);
			_AddColumnToHash(layer_name);
			_AddColumnToHash(hidden);

			// Binding to the table happens only after all references are registered, and never for
			// a null table.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
