/*
 * Holds DbColRef references for five VALIDATION_CFG columns. Their names come from cached property
 * definitions rather than fixed strings. The constructor looks up each column, registers the
 * references with the base container, and binds them when a DataTable is passed.
 */
using System.Data;

namespace Velroren.AvocetVM.Data.ColRef
{
	public class ValidationCfgColRef:DbColRefContainer
	{
		public DbColRef assembly_name;
		public DbColRef class_name;
		public DbColRef description;
		public DbColRef name;
		public DbColRef valid_type;

		/// <summary>
		/// This is the only constructor; callers pass null to get registered but unbound
		/// references.
		/// </summary>
		public ValidationCfgColRef(DataTable dt) {
			_PreConstruct();

			// Each column name is the PropertyColumn of the VALIDATION_CFG property definition
			// returned by ItemTypeDefCache, so the cache must be able to answer these lookups
			// whenever an instance is created.
			assembly_name = new DbColRef(Velroren.AvocetVM.ItemCore.ItemTypeDefCache.GetPropertyDef("VALIDATION_CFG", "ASSEMBLY_NAME").PropertyColumn, -1);
			class_name = new DbColRef(Velroren.AvocetVM.ItemCore.ItemTypeDefCache.GetPropertyDef("VALIDATION_CFG", "CLASS_NAME").PropertyColumn, -1);
			description = new DbColRef(Velroren.AvocetVM.ItemCore.ItemTypeDefCache.GetPropertyDef("VALIDATION_CFG", "DESCRIPTION").PropertyColumn, -1);
			name = new DbColRef(Velroren.AvocetVM.ItemCore.ItemTypeDefCache.GetPropertyDef("VALIDATION_CFG", "NAME").PropertyColumn, -1);
			valid_type = new DbColRef(Velroren.AvocetVM.ItemCore.ItemTypeDefCache.GetPropertyDef("VALIDATION_CFG", "VALID_TYPE").PropertyColumn, -1);

			// All five lookups finish before any reference is registered.
			_AddColumnToHash(assembly_name);
			_AddColumnToHash(class_name);
			_AddColumnToHash(description);
			_AddColumnToHash(name);
			_AddColumnToHash(valid_type);

			// Binding runs last and only for a non-null table.
			if(dt != null) {
				_SetColumnReferences(dt);
			}
		}
	}
}
