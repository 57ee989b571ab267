using System;
using Velroren.AvocetVM.Client.Shell.Core;

namespace Velroren.AvocetVM.Client.Shell
{
	/// <summary>
	/// EventRegistrationToken is a token that uniquely identifies a registered
	/// event handler.
	/// Not designed to be sub-classed.
	/// </summary>
	public class EventRegistrationToken
	{
		/// <summary>
		/// EventType and OnEvent are internal, so only this assembly can fill in or read a token.
		/// </summary>
		internal Type EventType { get; set; }
		internal WeakDelegate OnEvent { get; set; }
	}
}
