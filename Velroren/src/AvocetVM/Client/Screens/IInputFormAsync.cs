using System;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Client.UI.Status;

namespace Velroren.AvocetVM.Client.Screens
{
	/// <summary>
	/// Provides an interface for the input forms in the application. 
	/// </summary>
	public interface IInputFormAsync : ICanUnload, IStatusMessageRaiser
	{
        /// <summary>
        /// Sets the navigation parameter that's captured in the base screen class
        /// in accordance with what's expected to be available in the screen configuration
        /// of this screen, if configuration drives the screen contents or navigation.
        /// </summary>
        /// <param name="navigationParams"></param>
        /// <remarks>
        /// A screen which is expected to be availabe in the screen configuration
        /// can derive from BaseInputFormAsync, which will define this method of changing
        /// the screen.
        /// </remarks>
        void SetNavigationParameter(NavigationParams navigationParams);

		/// <summary>
		/// Gets the information about the form.
		/// </summary>
		/// <param name="formInfoDetails">The detail level of information about the form.</param>
		/// <returns>The string form of information.</returns>
		string GetFormInfo(FormInfoDetails formInfoDetails);

        /// <summary>
        /// Finish edit explicitly.
        /// </summary>
        void EndEdit();

        /// <summary>
        /// Event occurs when the form was loaded.
        /// </summary>
        event EventHandler<InputFormLoadedArgs> InputFormLoaded;
    }
}
