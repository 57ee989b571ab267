using System;

namespace Velroren.AvocetVM.Client.Screens
{
	/// <summary>
	/// Form info details.
	/// </summary>
	[Flags]
	public enum FormInfoDetails
	{
		/// <summary>
		/// No details.
		/// </summary>
		None = 0,

		/// <summary>
		/// Standard details.
		/// </summary>
		Standard = 1,

		/// <summary>
		/// Control maps details.
		/// </summary>
		ControlMaps = 2,

		/// <summary>
		/// All details.
		/// </summary>
		All = 3
	}
}
