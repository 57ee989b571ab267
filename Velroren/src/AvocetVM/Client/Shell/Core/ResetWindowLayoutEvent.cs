/*
 * Data-free shell event signalling a window layout reset; internal constructor.
 */
namespace Velroren.AvocetVM.Client.Shell.Core
{
  public class ResetWindowLayoutEvent : StandardShellEvent
  {
    internal ResetWindowLayoutEvent()
      : base()
    {
    }
  }
}
