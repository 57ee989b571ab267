#region Using Directive

using System;

#endregion // Using Directives

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// An exception for dealing with a bad input to an automated system so
	/// that the system can make a graceful exit (either throwing a normal
	/// exception as if it was entered by the user or by setting a flag and
	/// returning.
	/// </summary>
	public class BadInputException : Exception
	{
		///////////////////////////////////////////////////////////////////////

		#region Constructors

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// 
		/// Constructor for  <see cref="BadInputException"/> 
		/// 
		/// </summary>
		/// <param name="message">
		/// The message to use to initialize
		/// <see cref="Exception.Message"/>.
		/// </param>

		public BadInputException( string message ) : base( message )
		{
		}

		//---------------------------------------------------------------------

		/// <summary>
		/// 
		/// Constructor for  <see cref="BadInputException"/> 
		/// 
		/// </summary>
		/// <param name="message">
		/// The message to use to initialize
		/// <see cref="Exception.Message"/>.
		/// </param>
		/// <param name="innerException">
		/// The exception from which this exception results.
		/// </param>

		public BadInputException( string message, Exception innerException ) :
			base( message, innerException )
		{
		}

		///////////////////////////////////////////////////////////////////////

		#endregion // Public Methods
	}
}
