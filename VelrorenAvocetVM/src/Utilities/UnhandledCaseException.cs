namespace Velroren.AvocetVM.Utilities
{
	using System;
	
	/// <summary>
	/// This exception represents a value from an enumeration, or a switch statement.
	/// It is more specific than the UnhandledEnumException.  This one should essentially
	///  now be used instead of UnhandledEnumException.
	/// </summary>
	public class UnhandledCaseException : Exception
	{
		/// <summary>
		/// A null caseValue leaves the type name empty, for example "Unhandled : .".
		/// </summary>
		public UnhandledCaseException(object caseValue)
			: base(string.Format("Unhandled {0}: {1}.", caseValue == null ? string.Empty : caseValue.GetType().Name, caseValue))
		{
		}

		/// <summary>
		/// This overload always says "option", while the others include a type or option name.
		/// </summary>
		public UnhandledCaseException(object caseValue, Exception innerException)
			: base(string.Format("Unhandled option: {0}.", caseValue), innerException)
		{
		}

		/// <summary>
		/// optionName replaces the type name, for example "Unhandled Mode: Fast.".
		/// </summary>
		public UnhandledCaseException(object caseValue, string optionName)
			: base(string.Format("Unhandled {0}: {1}.", optionName, caseValue))
		{
		}

		public UnhandledCaseException(object caseValue, string optionName, Exception innerException)
			: base(string.Format("Unhandled {0}: {1}.", optionName, caseValue), innerException)
		{
		}
	}
}
