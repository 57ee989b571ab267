/*
 * Adds no data of its own beyond what StandardShellEvent provides.
 */
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.ItemCore;

namespace Velroren.AvocetVM.Client.Shell
{
	public class NavigatorSelectionChangedEvent : StandardShellEvent
	{
		public NavigatorSelectionChangedEvent()
			: base()
		{
		}
	}
}
