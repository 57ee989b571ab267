/*
 * Carries no data beyond EventArgs and holds no fields or state.
 */
namespace Velroren.AvocetVM.Client.Screens
{
	using System;

	public class AfterChildGridInitializeArgs : EventArgs
	{
		public AfterChildGridInitializeArgs()
		{
		}
	}
}
