/*
 * Keeps at most one validation failure per property name and reports it through both
 * IDataErrorInfo and INotifyDataErrorInfo. SetValidation and ClearValidations both go through
 * SetValidationCore, which replaces or removes the entry, raises ErrorsChanged for that name and,
 * if asked, PropertyChanged through the base class. Bindings receive each failure as an XML
 * element string built by ValidationFailure.ToString. Disposal runs once and drops all
 * ErrorsChanged handlers, and subclasses release their own resources by overriding Dispose(bool).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Utilities
{
	public class ObservableValidatableObject : ObservableObject, IDataErrorInfo, IDisposable, INotifyDataErrorInfo
	{
		private EventHandler<DataErrorsChangedEventArgs> _errorsChanged;

		#region Public Methods
		/// <summary>
		///		Indicates whether any validation messages exist with a severity upto and including
		///		<paramref name="level"/>; that is <see cref="ValidationLevel.Error"/>, 
		///		<see cref="ValidationLevel.Warning"/> and/or <see cref="ValidationLevel.Info"/>.
		/// </summary>
		/// <param name="level">The level.</param>
		public bool HasValidationErrors(ValidationLevel level = ValidationLevel.Error)
		{
			// The test is numeric, so any failure whose ValidationLevel value is less than or
			// equal to the given one counts.
			return _validationLookup.Value.Values.Where(failure => failure.Level <= level).Any();
		}

		public void ClearAllValidations()
		{
			// ClearErrors empties the dictionary only when a handler is attached, so the Clear
			// below covers the case with no handlers.
			ClearErrors();
			_validationLookup.Value.Clear();
		}

		public void ClearValidations(string propertyName, bool raisePropertyChanged = false)
		{
			// A null message makes SetValidationCore remove the entry, so the level and other
			// values passed here are never stored.
			SetValidationCore(propertyName, null, ValidationLevel.Info, raisePropertyChanged, null, null, null, null);
		}

		public void SetValidation(string propertyName, string message, ValidationLevel level = ValidationLevel.Error, bool raisePropertyChanged = false, string acknowledgement = null, string validationRowId = null, string validationRuleId = null, bool isAcknowledgeable = true)
		{
			SetValidationCore(propertyName, message, level, raisePropertyChanged, acknowledgement, validationRowId, validationRuleId, isAcknowledgeable);
		}

		private void SetValidationCore(string propertyName, string message, ValidationLevel level, bool raisePropertyChanged, string acknowledgement, string validationRowId = null, string validationRuleId = null, bool? isAcknowledgeable = null)
		{
			// A null name is ignored with no event, but an empty name is stored like any other
			// key.
			if (propertyName == null) return;

			// A new failure overwrites any earlier one for the same property, so only the latest
			// message per property survives.
			if (!string.IsNullOrEmpty(message))
				_validationLookup.Value[propertyName] = new ValidationFailure
				{
					Level = level,
					Message = message,
					Acknowledgement = acknowledgement,
					ValidationRowId = validationRowId,
					ValidationRuleId = validationRuleId,
					IsAcknowledgeable = isAcknowledgeable
				}
				;

			else _validationLookup.Value.Remove(propertyName);

			// Raised after every call, even when nothing was stored before or the new failure
			// equals the old one.
			RaiseErrorsChanged(propertyName);

			if (raisePropertyChanged)
				RaisePropertyChanged(propertyName);
		}
		#endregion

		#region INotifyDataErrorInfo members
		event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged
		{
			add
			{
				// Combining with += on a null field also works, so both branches give the same
				// delegate.
				if (_errorsChanged == null)
					_errorsChanged = value;
				
				else _errorsChanged += value;
			}

			remove 
			{
				if (_errorsChanged != null)
					_errorsChanged -= value;
			}
		}

		IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
		{
			var errors = new List<string>();

			ValidationFailure failure;
			// At most one string is returned, and a null name, used for object-level errors,
			// always gives an empty list.
			if (propertyName != null && _validationLookup.Value.TryGetValue(propertyName, out failure))
				errors.Add(failure.ToString());

			return errors;
		}

		/// <summary>
		/// Failures of every level, Info included, make HasErrors true.
		/// </summary>
		bool INotifyDataErrorInfo.HasErrors { get { return _validationLookup.Value.Count > 0;} }

		#endregion

		#region IDataErrorInfo members
		/// <summary>
		/// Always empty, so no object-level error is ever shown through IDataErrorInfo.
		/// </summary>
		string IDataErrorInfo.Error { get { return string.Empty; } }

		string IDataErrorInfo.this[string propertyName]
		{
			get
			{
				ValidationFailure failure;
				// An empty string tells IDataErrorInfo consumers that the property has no error.
				return propertyName != null && _validationLookup.Value.TryGetValue(propertyName, out failure) ? failure.ToString() : string.Empty;
			}
		}
		#endregion
		#region Private Methods
		private void RaiseErrorsChanged(string propertyName)
		{
			var handler = _errorsChanged;
			if (handler == null)
				return;

			handler(this, new DataErrorsChangedEventArgs(propertyName));
		}
		private void ClearErrors()
		{
			if (_errorsChanged == null) return;

			// Copies the keys and empties the dictionary first, so that handlers see the cleared
			// state and may change the dictionary without breaking the loop.
			var keys = _validationLookup.Value.Keys.ToList();
			_validationLookup.Value.Clear();
			keys.ForEach(RaiseErrorsChanged);
		}
		private void RemoveErrorsChangedHandlers()
		{
			_errorsChanged = null;
		}
		#endregion
		#region Dispose pattern
		public bool IsDisposed { get; private set; }

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			DisposeCore(true);
		}

		~ObservableValidatableObject()
		{
			// Exceptions are swallowed because a finalizer that throws would end the process.
			try { DisposeCore(false); }
			catch (Exception) { }
		}

		private void DisposeCore(bool isDisposing)
		{
			// A second Dispose does nothing, and the finally block marks the object disposed even
			// when an override throws.
			if (IsDisposed) return;
			try
			{
				RemoveErrorsChangedHandlers();
				Dispose(isDisposing);
			}
			finally { IsDisposed = true; }
		}

		/// <summary>
		/// When overidden dispose any managed resources only if <paramref name="isDisposing"/> is <c>true</c>
		/// this is so that when <see cref="IDisposable.Dispose"/> is <b>NOT</b> called such as with a resource leak;
		/// that is the user has neglected to call Dispose, only unmanaged resources need disposing.
		/// </summary>
		/// <param name="isDisposing"><c>True</c> if <see cref="IDisposable.Dispose"/> was called; <c>false</c> if the finalizer ran.</param>
		protected virtual void Dispose(bool isDisposing)
		{
		}
		#endregion
		#region Private classes
		class ValidationFailure
		{
			public ValidationLevel Level { get; set; }
			/// <summary>
			/// These getters are only readable inside ValidationFailure, where Equals and ToString
			/// use them.
			/// </summary>
			public string Message { private get; set; }
			public string Acknowledgement { private get; set; }
			public string ValidationRowId { private get; set; }
			public string ValidationRuleId { private get; set; }
			public bool? IsAcknowledgeable { private get; set; }

			public override bool Equals(object obj)
			{
				if (obj == null) return false;
				if (ReferenceEquals(this, obj)) return true;
				if (obj.GetType() != typeof(ValidationFailure)) return false;

				var failure = (ValidationFailure)obj;
				// Only level, message and acknowledgement are compared; the row and rule ids and
				// IsAcknowledgeable are ignored.
				return failure.Level == Level && failure.Message == Message && failure.Acknowledgement == Acknowledgement;
			}

			public override int GetHashCode() { return ToString().GetHashCode(); }

			public override string ToString()
			{
				// With Level Error, Message "Required" and IsAcknowledgeable true this gives
				// <ErrorInfo Level="Error" Message="Required" Acknowledgement=""
				// ValidationRowId="" ValidationRuleId="" IsAcknowledgeable="True" />.
				return new XElement("ErrorInfo", new XAttribute("Level", Level), new XAttribute("Message", Message), new XAttribute("Acknowledgement", Acknowledgement ?? string.Empty), new XAttribute("ValidationRowId", ValidationRowId ?? string.Empty), new XAttribute("ValidationRuleId", ValidationRuleId ?? string.Empty), new XAttribute("IsAcknowledgeable", IsAcknowledgeable.HasValue ? IsAcknowledgeable.Value.ToString() : string.Empty)).ToString();
			}
		}
		#endregion
		/// <summary>
		/// The dictionary is created on first access through Value, which every member uses.
		/// </summary>
		private readonly Lazy<Dictionary<string, ValidationFailure>> _validationLookup = 
			new Lazy<Dictionary<string, ValidationFailure>>(() => new Dictionary<string, ValidationFailure>());
	}
}
