namespace Velroren.AvocetVM.Enums
{
	/// <summary>
	/// An OS detection enum so applications can adjust caching policy 
	/// and UI behaviours appropriately.
	/// </summary>
	public enum DetectedOS
	{
		/// <summary>
		/// Unknown OS
		/// </summary>
		Unknown,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		Windows95,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		Windows98,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsME,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsNT3_51,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsNT4,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		Windows2000,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsXP,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsServer2003,
		/// <summary>
		/// 32bit WinOS
		/// </summary>
		WindowsVista,
	}
}
