using System;
using Velroren.AvocetVM.Client.UI;

namespace Velroren.AvocetVM.Client.Screens
{
	/// <summary>
	/// Provides an interface for the input forms in the application. 
	/// </summary>
	public interface IInputForm
	{
		/// <summary>
		/// Ends the edit mode explicitly.
		/// </summary>
		void EndEdit();

		/// <summary>
		/// Event occurs when the form was loaded.
		/// </summary>
		event EventHandler<InputFormLoadedArgs> InputFormLoaded;

		/// <summary>
		/// Gets the message box wrapper provided by the host.
		/// </summary>
		IMessageBoxWrapperAsync MessageBoxWrapper { get; }
	}
}
