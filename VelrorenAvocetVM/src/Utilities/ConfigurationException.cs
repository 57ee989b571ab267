#region Using Directive

using System;

using Velroren.AvocetVM.Resources;

#endregion // Using Directives

namespace Velroren.AvocetVM.Utilities
{
	/// <summary>
	/// An exception class for dealing with an error in the Source code that
	/// constitutes a requirement for a recompile to fix.
	/// </summary>

	public class ConfigurationException : Exception
	{
		///////////////////////////////////////////////////////////////////////

		#region Constructors

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// Constructor for a <see cref="ConfigurationException"/>, which
		/// has default value.
		/// </summary>

		private ConfigurationException() : base()
		{
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// 
		/// Constructor for a <see cref="ConfigurationException"/>.
		/// 
		/// </summary>
		/// <param name="message">
		/// The message to report.
		/// </param>

		public ConfigurationException( string message ) :
			base( message )
		{
		}

		///////////////////////////////////////////////////////////////////////

		/// <summary>
		/// 
		/// Constructor for a <see cref="ConfigurationException"/>.
		/// 
		/// </summary>
		/// <param name="message">
		/// The message to report.
		/// </param>
		/// <param name="ex">
		/// The inner exception.
		/// </param>

		public ConfigurationException( string message, Exception ex ) :
			base( message, ex )
		{
		}

		///////////////////////////////////////////////////////////////////////

		#endregion // Constructors
	}
}
