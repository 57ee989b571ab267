/*
 * Models one stop on a route: its id, name, order, the items selected at it and its oil, gas and
 * water volumes. Only IsCompleted, ValidationStatus and IsDataSynched raise PropertyChanged, and
 * only when their value really changes, so bound views refresh on those alone. A negative volume
 * sets IsNegative, and no setter clears it again.
 */
using Velroren.AvocetVM.Client.Mobile.DataModels.Usage;
using Velroren.AvocetVM.Portable;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Validation;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Velroren.AvocetVM.Client.Mobile.DataModels.RoutesAndStops
{
    [Serializable]
    public class Stop : ItemBase, INotifyPropertyChanged
    {
        #region Fields
	    private decimal? order;
        private int gasVolume, oilVolume, waterVolume;
        private ValidationLevel? validationStatus;
        private bool? _dataSyncStatus;
        private List<MobileItemSelection> mobileStopItems = new List<MobileItemSelection>();
        private bool _isCompleted;
        #endregion

        #region Properties

        public event PropertyChangedEventHandler PropertyChanged;

        public ItemSelection this[string itemId]
        {
            // Returns the first entry with a matching ItemId, or null if none matches; neither
            // constructor assigns StopItems, so it must be set before this indexer is used.
            get { return StopItems.FirstOrDefault(x => x.ItemId == itemId); }
        }

        public List<ItemSelection> StopItems { get; set; }

        /// <summary>
        /// The list is created with the object and only exposed, so callers change its contents
        /// through this reference rather than replacing it.
        /// </summary>
        public List<MobileItemSelection> MobileStopItems { get { return mobileStopItems; } }

        public string Id { get; set; }

        public string Name { get; set; }
		
	public decimal? Order
		{
            get { return order; }
            set { order = value; }
        }

        public int GasVolume
        {
            get { return gasVolume; }
            set
            {
                // The flag is only ever raised, and the negative value is still stored: setting -5
                // and then 10 leaves GasVolume at 10 but IsNegative true.
                if (value < 0)
                    IsNegative = true;
                gasVolume = value;
            }
        }

        public int OilVolume
        {
            get { return oilVolume; }
            set
            {
                if (value < 0)
                    IsNegative = true;
                oilVolume = value;
            }
        }

        public int WaterVolume
        {
            get { return waterVolume; }
            set
            {
                if (value < 0)
                    IsNegative = true;
                waterVolume = value;
            }
        }

        public bool IsCompleted
        {
            get { return _isCompleted; }
            set
            {
                if (_isCompleted != value)
                {
                    _isCompleted = value;
                    // Called with no argument, so the caller's member name, IsCompleted, becomes
                    // the property name in the event.
                    OnPropertyChanged();
                }
            }
        }

        public bool IsNegative { get; set; }

        public ValidationLevel? ValidationStatus
        {
            get { return validationStatus; }
            set
            {
                if (validationStatus != value)
                {
                    validationStatus = value;
                    OnPropertyChanged();
                }
            }
        }

        public bool? IsDataSynched
        {
            get => _dataSyncStatus;
            set
            {
                // Nullable comparison: null to true counts as a change and raises the event, while
                // null to null does not.
                if( _dataSyncStatus != value)
                {
                    _dataSyncStatus = value;
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        /// <summary>
        /// A null location leaves Location at whatever the base class holds, rather than
        /// overwriting it with null. The route cache's storage reads stops back through this one.
        /// </summary>
        [Newtonsoft.Json.JsonConstructor]
        public Stop (string id, string name, decimal? order, Location location)
        {
            Id = id;
            Name = name;
            Order = order;
            if (location != null)
                Location = location;
            // Defaults go through the setters, so the zero volumes leave IsNegative false and
            // IsDataSynched moving from null to true raises PropertyChanged, though nothing can be
            // subscribed yet.
            IsCompleted = false;
            IsNegative = false;
            ValidationStatus = null;
            OilVolume = 0;
            GasVolume = 0;
            WaterVolume = 0;
            IsDataSynched = true;
        }

        /// <summary>
        /// Sets the same defaults as the JSON constructor but never touches Location.
        /// </summary>
        public Stop(string id, string name, decimal? order)
        {
            Id = id;
            Name = name;
            Order = order;
            IsCompleted = false;
            IsNegative = false;
            ValidationStatus = null;
            OilVolume = 0;
            GasVolume = 0;
            WaterVolume = 0;
            IsDataSynched = true;
        }

        public string GetVolumeString()
        {
            // For example oil 12, gas 3 and water 0 give "O: 12 G: 3 W: 0".
            return string.Format("O: {0} G: {1} W: {2}", OilVolume, GasVolume, WaterVolume);
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The null-conditional call raises nothing when no handler is attached.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
