/*
 * Declares a screen type that carries fourteen AvocetScreen attributes, one per screen identifier,
 * and adds no behaviour of its own. Construction passes the activity, screen id and controller
 * straight to TransInputScreenBaseAndroid, so everything the screen does comes from that base.
 */
using Android.App;
using Android.Views;
using Android.Widget;

using Velroren.Avocet.Android.ClientObjects.Screens;
using Velroren.AvocetVM.Client.Mobile.Screens;
using Velroren.AvocetVM.Client.Mobile.ScreenControllers;
using Velroren.AvocetVM.Utilities;

namespace AvocetMobile.Screens
{
    [AvocetScreen("AvocetMobile.Screens.WellReadScreen")]
    [AvocetScreen("AvocetMobile.Shell.Screens.GenericDowntimeScreen")]
    [AvocetScreen("AvocetMobile.Shell.Screens.HierarchyDowntimeScreen")]
    [AvocetScreen("AvocetMobile.Screens.WellTestScreen")]
    [AvocetScreen("AvocetMobile.Screens.TankInventoryScreen")]
    [AvocetScreen("AvocetMobile.Screens.TankTicketScreen")]
    [AvocetScreen("AvocetMobile.Screens.TicketInventoryScreen")]
    [AvocetScreen("AvocetMobile.Screens.TransInputTestScreen")]
    [AvocetScreen("AvocetMobile.Screens.GasMeterReadScreen")]
    [AvocetScreen("AvocetMobile.Screens.GasMeterReadMonthScreen")]
    [AvocetScreen("AvocetMobile.Screens.LiquidMeterReadScreen")]
    [AvocetScreen("AvocetMobile.Screens.TankSealScreen")]
    [AvocetScreen("AvocetMobile.Screens.LiquidMeterSealScreen")]
    [AvocetScreen("AvocetMobile.Screens.WellReadDowntimeScreen")]
    public class StopViewScreen : TransInputScreenBaseAndroid
    {
        /// <summary>
        /// The screenId argument is forwarded unchanged, so one class covers whichever listed
        /// identifier it is built with.
        /// </summary>
        public StopViewScreen(Activity context, string screenId, IScreenController controller)
        : base(context, screenId, controller)
        {
        }
    }
}
