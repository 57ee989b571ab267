/*
 * Holds DbColRef references for twelve TYPE_UOM_LAYER columns, one more than TypeUomColRef adds
 * with layer_name. The constructor builds the names with an optional prefix and registers each
 * reference with the base container. It binds them to a DataTable only when one is passed.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class TypeUomLayerColRef:DbColRefContainer
	{
		public DbColRef layer_name;
		public DbColRef property_class;
		public DbColRef uom;
		public DbColRef length;
		public DbColRef decimals;
		public DbColRef row_id;
		public DbColRef last_updt_user;
		public DbColRef last_updt_date;
		public DbColRef version;
		public DbColRef db_id;
		public DbColRef status;
		public DbColRef rev_grp_id;

		/// <summary>
		/// Chains with a null table, so nothing is bound to table columns.
		/// </summary>
		public TypeUomLayerColRef(bool isQualified) : this(null, isQualified) {}
		public TypeUomLayerColRef(DataTable dt, bool isQualified) {
			_PreConstruct();

			// Qualified names gain TYPE_UOM_LAYER_, so uom becomes TYPE_UOM_LAYER_UOM; unqualified
			// it stays UOM.
			string prefix = isQualified ? "TYPE_UOM_LAYER_" : string.Empty;
			property_class = new DbColRef(prefix + "PROPERTY_CLASS", -1);
			uom = new DbColRef(prefix + "UOM", -1);
			length = new DbColRef(prefix + "LENGTH", -1);
			decimals = new DbColRef(prefix + "DECIMALS", -1);
			// Although layer_name is declared first, it is created here after decimals, and it is
			// registered in that same fifth position below.
			layer_name = new DbColRef(prefix + "LAYER_NAME", -1);
			row_id = new DbColRef(prefix + "ROW_ID", -1);
			last_updt_user = new DbColRef(prefix + "LAST_UPDT_USER", -1);
			last_updt_date = new DbColRef(prefix + "LAST_UPDT_DATE", -1);
			version = new DbColRef(prefix + "VERSION", -1);
			db_id = new DbColRef(prefix + "DB_ID", -1);
			status = new DbColRef(prefix + "STATUS", -1);
			rev_grp_id = new DbColRef(prefix + "REV_GRP_ID", -1);

			_AddColumnToHash(property_class);
			_AddColumnToHash(uom);
			_AddColumnToHash(length);
			_AddColumnToHash(decimals);
			_AddColumnToHash(layer_name);
			_AddColumnToHash(row_id);
			_AddColumnToHash(last_updt_user);
			_AddColumnToHash(last_updt_date);
			_AddColumnToHash(version);
			_AddColumnToHash(db_id);
			_AddColumnToHash(status);
			_AddColumnToHash(rev_grp_id);

			// Binding comes after all twelve registrations and is skipped for a null table.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
