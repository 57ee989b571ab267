using System;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public enum TrackLinkToolbarByEnum
	{
		/// <summary>
		/// Lower-case names are kept as written because they may match text in config files.
		/// </summary>
		type,
		
		screenConfig
	}

	/// <summary>
	/// Tree Node Type Enum
	/// </summary>
	public enum TreeNodeType
	{
		/// <summary>
		/// Leaf node, likely a screen
		/// </summary>
		Screen,

		/// <summary>
		/// This node functions as a cold folder
		/// </summary>
		Folder,

		/// <summary>
		/// This node is contextually dependent, should call user controlloed method
		/// </summary>
		Plugin
	}
}
