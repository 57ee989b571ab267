namespace Velroren.AvocetVM.Utilities
{
	using System;
	
	/// <summary>
	/// This exception represents a value from an enumeration. It is helpful
	/// to detect that an enumerator has been added and that code that refers
	/// to that enumeration should be updated to handle the new case.
	/// </summary>
	public class UnhandledEnumException : Exception
	{
		/// <summary>
		/// enumValue must not be null, because GetType() is called on it while the message is
		/// built.
		/// </summary>
		public UnhandledEnumException(object enumValue)
			: base(string.Format("Unhandled enumeration ({0}) value {1}.", enumValue.GetType().FullName, enumValue))
		{
		}

		public UnhandledEnumException(object enumValue, Exception innerException)
			: base(string.Format("Unhandled enumeration ({0}) value {1}.", enumValue.GetType().FullName, enumValue), innerException)
		{
		}
	}
}
