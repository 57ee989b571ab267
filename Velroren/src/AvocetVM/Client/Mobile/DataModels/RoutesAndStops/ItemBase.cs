/*
 * Abstract serializable base that gives every derived item a settable Location, left null by the
 * protected constructor.
 */
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;

namespace Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops
{
    [System.Serializable]
    public abstract class ItemBase
    {
        public Location Location { get; set; }

        protected ItemBase()
        {
        }
    }
}
