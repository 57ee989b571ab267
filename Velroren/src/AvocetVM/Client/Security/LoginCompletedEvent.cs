/*
 * Shell event reporting whether a login was accepted; only this assembly can create it.
 */
using Velroren.AvocetVM.Client.Shell;

namespace Velroren.AvocetVM.Client.Security
{
	public class LoginCompletedEvent : StandardShellEvent
	{
		public bool LoginAccepted { get; private set; }

		internal LoginCompletedEvent(bool wasAccepted) : base()
		{
			LoginAccepted = wasAccepted;
		}
	}
}
