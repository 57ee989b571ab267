using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Controls
{
	/// <summary>
	/// An interface for screen plugin invocation.
	/// </summary>
	public interface IScreenPluginInvoke
	{
        /// <summary>
        /// An event that's called after the plugin invocation is completed.
        /// </summary>
        event EventHandler<ScreenPluginEventArgs> AfterPluginCompleted;

		/// <summary>
		/// Invokes the plugin.
		/// </summary>
		/// <param name="navigationParams">The navigation parameters.</param>
		/// <param name="screenData">The hosting screen data.</param>
		/// <param name="pluginConfig">The plugin config.</param>
		void Invoke(NavigationParams navigationParams, List<NameValuePair> screenData, XElement pluginConfig);
	}
}
