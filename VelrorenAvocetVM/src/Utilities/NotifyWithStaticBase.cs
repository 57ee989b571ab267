using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// Static Event Handler that handles the PropertyChanged notification typically seen in Silverlight
    /// (or WPF projects). Classes that inherit this classes can now take advantage of the 
    /// NotifyWithStaticBase ability to fire and notify another class that has implemented INotifyPropertyChanged 
    /// interface.
    /// 
    /// Example: To test out this class you can do the following: -
    /// 1) Create a class that inherits NotifyWithStaticBase
    /// 2) Get the event handler from the class you created using the method GetHandler().
    /// 3) Pass that event handler to some other class method that is supposed to receive it.
    /// 4) Modify the field using SetValue method, pass in your sender, field to modify, field value, 
    ///    property name of the field that needs to be modified and the event handler (which is item 3).
    /// 5) So the sender gets modified here, and the event handler got handlers registered to it at different levels.
    /// 6) The event handler with the handlers attached can then fire a change and notify everyone that is registered
    ///    to listen to whenever the property has changed on the sender from where the event handler originated.
    /// </summary>
    public class NotifyWithStaticBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        
        public PropertyChangedEventHandler GetHandler()
        {
            // Returns the delegate as it is now; handlers added later are not in the returned
            // copy.
            return PropertyChanged;
        }

        /// <summary>
        /// Static, so the caller supplies both the sender and the handler; the event is raised on
        /// the given sender, which may be another object.
        /// </summary>
        protected static void SetValue<T>(object sender, ref T field, T value,
            string propertyName, PropertyChangedEventHandler handler) where T : class
        {
            if (field != value)
            {
                field = value;

                if(handler !=null)
                {
                    handler(sender, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        protected static void SetValueStruct<T>(object sender, ref T field, T value,
            string propertyName, PropertyChangedEventHandler handler) where T : struct
        {
            // Value types compare with Equals; an unchanged value raises no event.
            if (!field.Equals(value))
            {
                field = value;

                if (handler != null)
                {
                    handler(sender, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }

    /// <summary>
    /// Same notification rules as NotifyAndErrorsBase, but the property name must be passed
    /// explicitly.
    /// </summary>
    public class NotifyWithInstanceBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void SetValue<T>(ref T field, T value,
                                   string propertyName) where T : class
        {
            if (field != value)
            {
                field = value;

                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        protected void SetValueStruct<T>(ref T field, T value,
                                         string propertyName) where T : struct
        {
            if (!field.Equals(value))
            {
                field = value;

                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }
    }
}
