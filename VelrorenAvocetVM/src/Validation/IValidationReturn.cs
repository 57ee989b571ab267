using Velroren.AvocetVM.ItemCore;
using System;

namespace Velroren.AvocetVM.Validation
{
	/// <summary>
	/// The IValidationResult interface is returned by the Validate(args) method of a
	/// IValidation object. The contents of the object are used by the inner workings of the 
	/// IAvocetDatabase and by any user interface that may process the result of a given IValidation.
	/// </summary>
	public interface IValidationReturn
	{
		/// <summary>
		/// Row returns tie the result to a single data row through ValidatedRowId; Simple returns
		/// carry no row.
		/// </summary>
		ValidationReturnType ReturnType { get; }
		/// <summary>
		/// The object that was checked, a DataRow or another value depending on ReturnType.
		/// </summary>
		object ValidatedObject { get; }
		/// <summary>
		/// Settable so the host can attach the row identifier after Validate returns.
		/// </summary>
		string ValidatedRowId { get; set; }

		/// <summary>
		/// Settable so a result can be changed after creation, for instance to Indeterminate when
		/// the rule could not decide.
		/// </summary>
		ValidationResultType ResultType { get; set; }

		string Message { get; set; }

		/// <summary>
		/// Start and End bound the time range the result covers, inside ValidationStart and
		/// ValidationEnd of the rule.
		/// </summary>
		DateTime Start { get; set; }

		DateTime End { get; set; }

		IValidation Validation { get; }

		/// <summary>
		/// Instead of a message, one wishes just to describe whether
		/// a validation failed, and whether it failed to modify data based on other 
		/// validations it should take into consideration or modify data to make a validation
		/// pass.
		/// </summary>
		bool DataModified { get; }

		/// <summary>
		/// When true, results at Info level are also written to the log.
		/// </summary>
		bool LogInfoMessages { get; set; }
		/// <summary>
		/// Only meaningful when the owning validation is acknowledgeable.
		/// </summary>
		string AcknowledgementComment { get; set; }

		/// <summary>
		/// Tracks the persisted state of this result, for example once acknowledged.
		/// </summary>
		ObjectStatus Status { get; set; }

		/// <summary>
		/// Acknowledgement level as free text, not a ValidationLevel value.
		/// </summary>
		string AckLevel { get; set; }
	}
}
