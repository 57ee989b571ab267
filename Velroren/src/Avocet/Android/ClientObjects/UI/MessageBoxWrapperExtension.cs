using Android.Content;
using Velroren.AvocetVM.Client.UI;

namespace Velroren.Avocet.Android.ClientObjects.UI
{
	/// <summary>
	/// Method extension to create an instance of IMessageBoxWrapper targeted for Android
	/// </summary>
	public static class MessageBoxWrapperExtension
	{
		/// <summary>
		/// Both overloads build the same wrapper; dialogs are shown only when the context is an
		/// Activity.
		/// </summary>
		public static IMessageBoxWrapperAsync GetMessageBoxWrapper(this global::Android.App.Activity context)
		{
			return new MessageBoxWrapperAndroid(context);
		}

		public static IMessageBoxWrapperAsync GetMessageBoxWrapper(this Context context)
		{
			return new MessageBoxWrapperAndroid(context);
		}
	}
}
