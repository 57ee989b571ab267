/*
 * Holds column references for the standard columns of validation rows, so code reading those rows
 * can reach each column through a named field. The constructor gets each physical column name from
 * the property definitions of the given validation type. It then registers every reference with
 * the base container and binds them to a table's columns when a table is given. The base calls
 * happen in a set order: preparation first, then registration, then binding.
 */
using System.Data;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Validation
{
    /// <summary>
    /// Ordinals specific for parsing wellified column names of validation rows
    /// </summary>
   public  class ParseValidationColRef : DbColRefContainer
    {
   
        //  from dbo.VALIDATION (parent properties)
        public DbColRef db_id;
        public DbColRef end_datetime;
        public DbColRef  event_type;
        public DbColRef  item_id;
        public DbColRef  last_updt_date;
        public DbColRef  last_updt_user;
        public DbColRef  level;
        public DbColRef  period;
        public DbColRef  property_name;
        public DbColRef  row_id;
        public DbColRef  row_status;
        public DbColRef  start_datetime;
        /// <summary>
        /// Unlike most fields, this one and target_item_type get a fixed column name instead of one
        /// from a property definition lookup.
        /// </summary>
        public DbColRef  target_item_id;
        public DbColRef  target_item_type;
        public DbColRef  type_name;
        public DbColRef  version;
        public DbColRef  unique_id;
        



        /// <summary>
        /// Constructor for the parse validation columns
        /// </summary>
        public ParseValidationColRef(DataTable table, string validationTypeName)
            : base()
        {
            // Base preparation runs before any reference is created or registered.
            _PreConstruct();

            // Each column name comes from the validation type's property definition, so a lookup
            // that returned null would throw when PropertyColumn is read. Every reference is
            // created with -1 as its second argument.
            db_id = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "DB_ID").PropertyColumn, -1);
            end_datetime = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "END_DATETIME").PropertyColumn, -1);
            event_type = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "EVENT_TYPE").PropertyColumn, -1);
            item_id = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "ITEM_ID").PropertyColumn, -1);
            last_updt_date = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "LAST_UPDT_DATE").PropertyColumn, -1);
            last_updt_user = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "LAST_UPDT_USER").PropertyColumn, -1);
            level = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "LEVEL").PropertyColumn, -1);
            period = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "PERIOD").PropertyColumn, -1);
            property_name = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "PROPERTY_NAME").PropertyColumn, -1);
            row_id = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "ROW_ID").PropertyColumn, -1);
            row_status = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "ROW_STATUS").PropertyColumn, -1);
            start_datetime = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "START_DATETIME").PropertyColumn, -1);
            // Literal column names, so these two stay the same whatever validation type name is
            // passed.
            target_item_id = new DbColRef(
                "TARGET_ITEM_ID", -1);
            target_item_type = new DbColRef(
                "TARGET_ITEM_TYPE", -1);
            type_name = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "TYPE_NAME").PropertyColumn, -1);
            version = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "VERSION").PropertyColumn, -1);
            unique_id = new DbColRef(
                ItemTypeDefCache.GetPropertyDef(validationTypeName, "UNIQUE_ID").PropertyColumn, -1);
            // All seventeen references are registered, in the order the fields are declared.
            _AddColumnToHash(db_id);
            _AddColumnToHash(end_datetime);
            _AddColumnToHash(event_type);
            _AddColumnToHash(item_id);
            _AddColumnToHash(last_updt_date);
            _AddColumnToHash(last_updt_user);
            _AddColumnToHash(level);
            _AddColumnToHash(period);
            _AddColumnToHash(property_name);
            _AddColumnToHash(row_id);
            _AddColumnToHash(row_status);
            _AddColumnToHash(start_datetime);
            _AddColumnToHash(target_item_id);
            _AddColumnToHash(target_item_type);
            _AddColumnToHash(type_name);
            _AddColumnToHash(version);
            _AddColumnToHash(unique_id);

            // With a null table, binding is skipped and the references keep the values they were
            // created with.
            if (table != null)
            {
                _SetColumnReferences(table);
            }

        }
    }
}
