/*
 * Holds two static EventHandlerContainer instances, one for input control value changes and one
 * for recalculation, created when the class is first used and shared by every caller in the
 * application domain. The getters have no setters, so the container objects never change, only
 * what is registered in them.
 */
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.UI;

namespace Velroren.AvocetVM.Client.Screens
{
  public static class InputScreenDynamicCodeCache
  {

    private static EventHandlerContainer<Velroren.AvocetVM.Client.UI.InputControlValueChangedArgs> _afterInputControlValueChangedContainer = new EventHandlerContainer<Velroren.AvocetVM.Client.UI.InputControlValueChangedArgs>();

    private static EventHandlerContainer<OnRecalculateDataArgs> _onRecalculateDataContainer = new EventHandlerContainer<OnRecalculateDataArgs>();

    public static EventHandlerContainer<Velroren.AvocetVM.Client.UI.InputControlValueChangedArgs> AfterInputControlValueChangedContainer
    {
      get
      {
        return _afterInputControlValueChangedContainer;
      }
    }

    public static EventHandlerContainer<OnRecalculateDataArgs> OnRecalculateDataContainer
    {
      get
      {
        return _onRecalculateDataContainer;
      }
    }
  }
}
