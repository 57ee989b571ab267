namespace Velroren.AvocetVM.Client.Screens
{
	/// <summary>
	/// Provides the ability to query the screen for unloading. 
	/// </summary>
	public interface ICanUnload
	{
		/// <summary>
		/// Determines whether the screen is busy or not.
		/// </summary>
		/// <returns><c>true</c> if the screen is busy, <c>false</c> otherwise.</returns>
		bool IsBusy();

		/// <summary>
		/// The query if the screen can be unload. 
		/// </summary>
		/// <returns><c>true</c> if the screen can be unloaded; otherwise <c>false</c>.</returns>
		bool QueryCanUnload();

		/// <summary>
		/// Gets a value indicating if the form is already unloaded.
		/// </summary>
		/// <value><c>true</c> if the form is already unloaded, <c>false</c> otherwise.</value>
		bool IsFormUnloaded { get; }

		/// <summary>
		/// Unloads the screen.
		/// </summary>
		void UnloadForm();
	}
}
