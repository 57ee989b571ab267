using Velroren.AvocetVM.Data.ColRef;
using Velroren.AvocetVM.ItemCore;
using System;

namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// A IValidation object is a user-definable rule which, when run on some or all rows of data,
	/// will pass or fail and set a message accessable to the user. Typically, the contents of IValidation
	/// objects define what constitutes 'valid' data given the context of other surrounding data.
	/// 
	/// IValidations are run by the IAvocetDatabase as a resultset containing data necessary for a given item
	/// context loads into a C1D DataTable and reaches a state labeled 'fresh'.
	/// 
	/// Individual Validations of differing types may target one or more items (similar to how a view may combine
	/// columns from different tables) or may apply to an entire set of rows in a resultset. Each validation targets
	/// one and only one item type at a time for validation. If a validation intends to validate multiple item types,
	/// multiple IValidation objects need to be designed and created.
	/// 
	/// After configuring a IValidation, the IAvocetDatabase will only perform the following actions should the
	/// target item type in the IValidation match the item context in play for the Finder that returns the result set:
	/// 
	/// 1) Should the IValidation be of a type which validates at the granularity of each row in the result set,
	///    the IValidation will be called row-by-row as each ResultRow in the result set meets the 'fresh' state.
	/// 
	/// 2) Should the IValidation be of a type which validates at the table level, the IValidation will be called
	///    when the entire result set is loaded and reaches the 'fresh' state.
	/// 
	/// 
	/// </summary>
	public interface IValidation
	{
		#region IValidation Initialiation and Configuration
		/// <summary>
		/// Level of rule checking that this validation requires.
		/// </summary>
		ValidationScope Scope { get; }

		/// <summary>
		/// Indicates that the rule has been initalized by a host of FullFetchFactoryEvents
		/// </summary>
		bool IsInitialized { get; }

		/// <summary>
		/// Called by a host of FullFetchFactoryEvents to allow the validation to initialize
		/// itself. This method should typically be called once and only once on a newly
		/// created validation and before any calls to Validate.
		/// </summary>
		/// <param name="host"></param>
		/// <param name="configurationRow"></param>
		void Configure(IValidationHost host, System.Data.DataRow configurationRow);

		/// <summary>
		/// The host of FullFetchFactoryEvents.
		/// </summary>
		IValidationHost Host { get; }
		#endregion

		/// <summary>
		/// The name of this validator.
		/// </summary>
		string ValidationTypeName { get; }

		#region Target Indentification and Configuration
		/// <summary>
		/// Name of the item type this validator targets.
		/// </summary>
		string TargetTypeName { get; }

		/// <summary>
		/// Name of the property this validator targets, if specified. May be null.
		/// </summary>
		string TargetPropertyName { get; }

		/// <summary>
		/// ItemPropertyDef of the property this validator targets, if specified. May be null.
		/// </summary>
		ItemPropertyDef TargetPropertyDef { get; }

		/// <summary>
		/// Resolved DbColRef for the value object this validator targets after initialization.
		/// </summary>
		DbColRef TargetValueColRef { get; }

		/// <summary>
		/// Resolved DbColRef for the start time (is optional) this validator targets after initialization.
		/// 
		/// In the case the target property is single valued for a given project, this value will
		/// be set to null.
		/// </summary>
		DbColRef TargetStartColRef { get; }

		/// <summary>
		/// Resolved DbColRef for the end time (is optional) this validator targets after initialization.
		/// 
		/// In the case the target property is single valued for a given project, this value will
		/// be set to null.
		/// </summary>
		DbColRef TargetEndColRef { get; }

		/// <summary>
		/// Level of this validator.
		/// </summary>
		ValidationLevel Level { get; }

		/// <summary>
		/// Id of this validation.
		/// </summary>
		string ItemId { get; }

		/// <summary>
		/// Uniquely identifies this validation instance.
		/// </summary>
		string UniqueId { get; }

		/// <summary>
		/// Start date for this validator.
		/// </summary>
		DateTime ValidationStart { get; }

		/// <summary>
		/// End date for this validator.
		/// </summary>
		DateTime ValidationEnd { get; }

		/// <summary>
		/// Indicates this IValidation was created as an adhoc validation.
		/// </summary>
		bool IsAdHoc { get; }

		/// <summary>
		/// Indicates this IValidation object may be acknowledged by a user. The majority of IValidation
		/// objects will return false for this property. IValidations which can be acknowledged by the user may
		/// be acknowledged by setting CanAcknowledge to true and introducing code to inspect the status of the
		/// IValidation when a utility calls the IValidation.Validate(table) method.
		/// </summary>
		bool IsAcknowledgeable { get; }

		/// <summary>
		/// Checks if the supplied property type is valid for the target property (if any) of this validation.
		/// </summary>
		/// <param name="propertyType"></param>
		/// <returns></returns>
		bool IsValidTargetPropertyType(string propertyType);

		/// <summary>
		/// Human readable description of this validation.
		/// </summary>
		string InstanceDescription { get; }
		#endregion

		#region Target Item Context
		/// <summary>
		/// ItemDef of the item type this validator targets, if any.
		/// </summary>
		ItemDef TargetItemTypeDef { get; }

		/// <summary>
		/// Id of the item this validation targets.
		/// </summary>
		string TargetItemId { get; }
		#endregion

		/// <summary>
		/// Gets a configuration value specified to this IValidation
		/// </summary>
		/// <param name="propertyName"></param>
		/// <returns></returns>
		object GetConfigurationValue(string propertyName);

		/// <summary>
		/// Checks a property name against this rule's target property; TargetPropertyName may be
		/// null, so implementations decide how an untargeted rule answers.
		/// </summary>
		bool AppliesToTargetProperty(string propertyName);
	}
}
