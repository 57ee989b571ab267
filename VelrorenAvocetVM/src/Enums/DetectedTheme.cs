namespace Velroren.AvocetVM.Enums
{
	/// <summary>
	/// Detected theme enumerator that can be used to specify
	/// the current active window theme
	/// </summary>
	public enum DetectedTheme
	{
		/// <summary>
		/// Unknown or unthemed
		/// </summary>
		Unknown,
		/// <summary>
		/// Classic theme (winNT, 98 era)
		/// </summary>
		Classic,
		/// <summary>
		/// The default XP theme when running as a standard user
		/// </summary>
		LunaHomestead,
		/// <summary>
		/// The "classic" XP theme, more colors
		/// </summary>
		LunaMetallic,
		/// <summary>
		/// The default XP theme when running with admininstrator privilages
		/// </summary>
		LunaNormalColor,
		/// <summary>
		/// The media center (royale) theme
		/// </summary>
		RoyaleNormalColor,
		/// <summary>
		/// The default vista theme
		/// </summary>
		AeroNormalColor,
	}
}
