/*
 * Holds the shared settings of a validation rule and binds it to a host that resolves where the
 * target's value, start and end are found. Either Configure overload sets the fields. The DataRow
 * overload reads each setting through column references built from the row's table, then calls the
 * AfterBaseConfiguration hook for subclasses. The parameter overload marks the validation ad hoc
 * and not acknowledgeable. IsInitialized is true only when all three column references are valid,
 * a host is set and the subclass's IsInitializedExtended check passes.
 */
using System;
using System.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data.ColRef;

namespace Velroren.AvocetVM.Validation
{
    public abstract class ValidationBase : IValidation
    {
        //
        // FIELDS
        //

        private ParseValidationColRef _validationColRef;
        private DbColRef _targetValueColRef;
        private DbColRef _targetStartColRef;
        private DbColRef _targetEndColRef;
        private ItemPropertyDef _targetPropertyDef;
        private IValidationHost _host;
        private string _itemId;
        private string _uniqueId;
        private DateTime _start;
        private DateTime _end;
        private string _targetItemId;
        private ItemDef _targetItemTypeDef;
        private bool _isAdHoc;
        /// <summary>
        /// Starts true so that row-configured validations can be acknowledged; only the ad hoc
        /// Configure overload clears it.
        /// </summary>
        private bool _isAcknowledgeable = true;
        private ValidationLevel _level;

        //
        // ABSTRACT PROPERTIES
        //

        public abstract ValidationScope Scope { get; }

        //
        // ABSTRACT METHODS
        //

        public abstract bool IsValidTargetPropertyType(string propertyType);

        public abstract object GetConfigurationValue(string propertyName);

        //
        // CONSTRUCTORS
        //

        protected ValidationBase()
        {

        }

        //
        // PROPERTIES
        //

        public IValidationHost Host
        {
            get
            {
                return _host;
            }
        }

        //
        // METHODS
        //

        public abstract string ValidationTypeName { get; }

        public void Configure(IValidationHost host, DataRow configurationRow)
        {
            // Assign the host.
            if (_host == null || ReferenceEquals(_host, host))
            {
                _host = host;
            }
            else
            {
                // Calling Configure again with the same host is allowed, but any other host
                // throws, so a validation stays bound to the first host it was given.
                throw new VmLogicalException("The IValidationHost has already been set and cannot be changed.");
            }

            // Cache this.
            if (_validationColRef == null)
            {
                // Built from the first row's table and reused on later calls, so a row from a
                // table with a different column layout would still be read with the first table's
                // references.
                _validationColRef = new ParseValidationColRef(configurationRow.Table, ValidationTypeName);
            }

            // The as string casts further down give null for DBNull or non-string cells instead of
            // throwing.
            _targetItemId = TypeConvertUtils.ToString(configurationRow[_validationColRef.target_item_id]);
            string targetItemTypeName = TypeConvertUtils.ToString(configurationRow[_validationColRef.target_item_type]);
            // The type definition is looked up only when a name is present; otherwise the field
            // keeps its earlier value, which is null on a first configuration.
            if (!string.IsNullOrEmpty(targetItemTypeName))
            {
                _targetItemTypeDef = ItemTypeDefCache.GetItemDef(targetItemTypeName);
            }

            _itemId = configurationRow[_validationColRef.item_id] as string;
            _uniqueId = configurationRow[_validationColRef.unique_id] as string;
            string targetTypeName = configurationRow[_validationColRef.type_name] as string;
            string propertyName = configurationRow[_validationColRef.property_name] as string;
            _targetPropertyDef = ItemTypeDefCache.GetPropertyDef(targetTypeName, propertyName);
            _level = MiscUtils.GetEnumValue<ValidationLevel>(configurationRow[_validationColRef.level] as string).Value;
            // These cells must hold DateTime values, because a DBNull cell makes the direct cast
            // throw.
            _start = (DateTime)configurationRow[_validationColRef.start_datetime];
            _end = (DateTime)configurationRow[_validationColRef.end_datetime];

            // The host resolves the target property and the START_DATETIME and END_DATETIME
            // properties of the same target type; IsInitialized later checks all three results.
            _targetValueColRef = host.GetOrdinal(new GetOrdinalArgs(this, _targetPropertyDef));
            _targetStartColRef = host.GetOrdinal(new GetOrdinalArgs(this, ItemTypeDefCache.GetPropertyDef(targetTypeName, "START_DATETIME")));
            _targetEndColRef = host.GetOrdinal(new GetOrdinalArgs(this, ItemTypeDefCache.GetPropertyDef(targetTypeName, "END_DATETIME")));

            // This runs only after every base field is set, so an override can read this row's
            // subclass-specific settings alongside them. Only this overload calls it.
            AfterBaseConfiguration(this, new AfterBaseConfigurationArgs(host, configurationRow));
        }

        /// <summary>
        /// Returns the raw cell for a property of this validation type, or null when the row is
        /// null or its table lacks the column that the property definition maps to.
        /// </summary>
        public object GetConfigurationProperty(DataRow configurationRow, string propertyName)
        {
            object value = null;
            if (configurationRow != null)
            {
                string columnName = ItemTypeDefCache.GetPropertyDef(ValidationTypeName, propertyName).PropertyColumn;
                if (configurationRow.Table.Columns.Contains(columnName))
                {
                    value = configurationRow[columnName];
                }
            }
            return value;
        }

        public virtual void AfterBaseConfiguration(object sender, AfterBaseConfigurationArgs e)
        {
        }

        /// <summary>
        /// Configures the validation without a configuration row. The item id also becomes the
        /// target item id, and AfterBaseConfiguration is not called.
        /// </summary>
        public void Configure(
            IValidationHost host,
            string itemId, 
            string itemTypeName,
            string uniqueId,
            string targetTypeName,
            string targetPropertyName,
            ValidationLevel level, 
            DateTime start, 
            DateTime end)
        {
            // Assign the host.
            if (_host == null || ReferenceEquals(_host, host))
            {
                _host = host;
            }
            else
            {
                throw new VmLogicalException("The IValidationHost has already been set and cannot be changed.");
            }

            _itemId = itemId;
            _targetItemId = itemId;
            if (!string.IsNullOrEmpty(itemTypeName))
            {
                _targetItemTypeDef = ItemTypeDefCache.GetItemDef(itemTypeName);
            }
            _uniqueId = uniqueId;
            _targetPropertyDef = ItemTypeDefCache.GetPropertyDef(targetTypeName, targetPropertyName);
            _level = level;
            _start = start;
            _end = end;

            _targetValueColRef = host.GetOrdinal(new GetOrdinalArgs(this, _targetPropertyDef));
            _targetStartColRef = host.GetOrdinal(new GetOrdinalArgs(this, ItemTypeDefCache.GetPropertyDef(targetTypeName, "START_DATETIME")));
            _targetEndColRef = host.GetOrdinal(new GetOrdinalArgs(this, ItemTypeDefCache.GetPropertyDef(targetTypeName, "END_DATETIME")));

            // IsAcknowledgeable also checks _isAdHoc, so an ad hoc validation reports false there
            // regardless of _isAcknowledgeable.
            _isAdHoc = true;
            _isAcknowledgeable = false;
        }

        //
        // VIRTUAL PROPERTIES
        //
        public virtual string InstanceDescription { get { return string.Empty; } }

        //
        // METHODS
        //
        public virtual bool AppliesToTargetProperty(string propertyName)
        {
            // Returns false by default; only an overriding subclass can report a match.
            return false;
        }

        //
        // PROPERTIES
        //

        public bool IsInitialized
        {
            get
            {
                bool inputsAreValid = false;
                // For example, if the host returned a valid value reference but an invalid end
                // reference, this property stays false.
                if (DataSetUtils.AreOrdinalsValid(_targetValueColRef, _targetStartColRef, _targetEndColRef)
                    && _host != null)
                {
                    inputsAreValid = true;
                }

                return (inputsAreValid && IsInitializedExtended);
            }
        }

        // allows each subclass to specify additional validation of inputs that must be met before this can be used 
        public virtual bool IsInitializedExtended { get { return true; } }

        /// <summary>
        /// Returns the target property's Datatype, not the type name passed to Configure. Like the
        /// accessors below it, it throws before configuration because _targetPropertyDef is still
        /// null.
        /// </summary>
        public string TargetTypeName { get { return _targetPropertyDef.Datatype; } }

        public string TargetPropertyName { get { return _targetPropertyDef.Name; } }

        public ItemPropertyDef TargetPropertyDef { get { return _targetPropertyDef; } }

        public DbColRef TargetValueColRef { get { return _targetValueColRef; } }

        public DbColRef TargetStartColRef { get { return _targetStartColRef; } }

        public DbColRef TargetEndColRef { get { return _targetEndColRef; } }

        public ValidationLevel Level { get { return _level; } }

        public string ItemId { get { return _itemId; } }

        public string UniqueId { get { return _uniqueId; } }

        public DateTime ValidationStart { get { return _start; } }

        public DateTime ValidationEnd { get { return _end; } }

        public string TargetItemId { get { return _targetItemId; } }

        public ItemDef TargetItemTypeDef { get { return _targetItemTypeDef; } }

        public bool IsAdHoc { get { return _isAdHoc; } }

        public bool IsAcknowledgeable { get { return !_isAdHoc && _isAcknowledgeable; } }
    }
}
