/*
 * Base class that lets subclasses raise a property-change event, which is reachable only through
 * the explicitly implemented INotifyPropertyChangedMobile interface.
 */
#region Using Directives

using System.ComponentModel;
using Velroren.AvocetVM.Utilities;

#endregion

namespace Velroren.AvocetVM.Config.ScreenDesigner.Internal
{
    public class ObservableBase : INotifyPropertyChangedMobile
    {
        private PropertyChangedEventHandler _propertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChangedMobile.PropertyChanged
        {
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }
        
        protected void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the field is null, so nothing is raised.
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
