using System;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// Exception for not autherized property look up operations
	/// </summary>
	[Serializable]
	public class ItemLookUpException : Exception
	{
		/// <summary>
		/// The message is the only information this exception carries to the caller.
		/// </summary>
		public ItemLookUpException(string message) : base(message)
		{
		}
		#region overrides

		/// <summary>
		/// The lack of a stack trace is deliberate.
		/// </summary>
		public override string StackTrace
		{
			// Returning an empty string keeps call-stack detail out of anything that shows or
			// passes on this exception.
			get
			{
				// The lack of a stack trace is deliberate.
				return string.Empty;
			}
		}
		#endregion
	}
}
