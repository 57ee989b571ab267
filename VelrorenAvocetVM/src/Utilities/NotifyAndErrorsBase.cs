/*
 * A base class for objects that raise PropertyChanged when a setter stores a different value and
 * that keep per-property validation errors for INotifyDataErrorInfo. Errors are held in a lazily
 * created dictionary that maps each property name to a list of ErrorInfo. Within each list,
 * entries are kept distinct by ErrorCode. Adding or removing an entry raises ErrorsChanged for
 * that property. Dispose detaches only the ErrorsChanged subscribers.
 */
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Velroren.AvocetVM.Utilities
{
    [DataContract]
    [Serializable]
    public class NotifyAndErrorsBase : INotifyPropertyChanged, INotifyDataErrorInfo, IDisposable
    {
        /// <summary>
        /// This raises the event unconditionally and stores nothing, unlike the SetValue methods,
        /// which compare first.
        /// </summary>
        protected void RaiseChange(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;


            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected void SetValue<T>(ref T field, T value,
            [CallerMemberName] string propertyName = "") where T : class
        {
            // For a class T, this != compares references. A distinct instance with equal content,
            // such as a new string with the same text, still counts as a change and raises the
            // event.
            if (field != value)
            {
                field = value;

                // The event is copied to a local first, so a handler removed on another thread
                // between the null check and the call cannot cause a null delegate to be invoked.
                var handler = PropertyChanged;
                if (handler != null)
                {
                    handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }
        }

        protected void SetValueStruct<T>(ref T field, T value,
            [CallerMemberName] string propertyName = "") where T : struct
        {
            // Equals compares by value, so setting 5 over 5 leaves the field and its listeners
            // untouched.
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

        /// <summary>
        /// This overload exists because Nullable&lt;T&gt; does not meet the struct constraint of
        /// the overload above. Equals treats two nulls as equal, so writing null over null is a
        /// no-op.
        /// </summary>
        protected void SetValueStruct<T>(ref Nullable<T> field, Nullable<T> value,
            [CallerMemberName] string propertyName = "") where T : struct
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

        #region Error Processing
        // INotifyDataErrorInfo members
        private Dictionary<string, List<ErrorInfo>> _currentErrors;
        private Dictionary<string, List<ErrorInfo>> CurrentErrors
        {
            get
            {
                // The dictionary is created on first access, so every error method sees a non-null
                // dictionary.
                if (_currentErrors == null)
                {
                    _currentErrors = new Dictionary<string, List<ErrorInfo>>();
                }
                return _currentErrors;
            }
        }

        public NotifyAndErrorsBase()
        {
            
        }
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public System.Collections.IEnumerable GetErrors(string propertyName)
        {
            // For a null or empty name, this returns the dictionary's Values, which is a
            // collection of lists with one per property, not a flat sequence of ErrorInfo.
            if (String.IsNullOrEmpty(propertyName))
            {
                // No property name is passed, all property errors are returned.

                return CurrentErrors.Values;
            }

            // Asking about an unseen property inserts an empty list for it, so the lookup below
            // never throws KeyNotFoundException.
            MakeOrCreatePropertyErrorList(propertyName);

            return CurrentErrors[propertyName];
        }

        public bool HasErrors
        {
            get
            {

                // True if there is any error, false if there are no errors for any propertys.
                bool errorsfound = false;
                foreach (var err in CurrentErrors)
                {
                    // Only non-empty lists count, so keys left with empty lists by GetErrors or
                    // ClearErrorFromProperty do not make HasErrors true.
                    if (err.Value.Count > 0)
                    {
                        errorsfound = true;
                        break;
                    }
                }
                return errorsfound;
            }
        }

        private void MakeOrCreatePropertyErrorList(string propertyName)
        {
            if (!CurrentErrors.ContainsKey(propertyName))
            {
                CurrentErrors[propertyName] = new List<ErrorInfo>();
            }
        }

        private void FireErrorsChanged(string property)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(property));
            }
        }

        protected void ClearErrorFromProperty(string property, string errorCode)
        {
            MakeOrCreatePropertyErrorList(property);

            // SingleOrDefault would throw if two entries shared this code. The only place that
            // adds errors refuses a duplicate code, which keeps that case from arising.
            ErrorInfo error =
                CurrentErrors[property].SingleOrDefault(
                    e => e.ErrorCode == errorCode);
            if (error != null)
            {
                CurrentErrors[property].Remove(error);
                // ErrorsChanged is raised only when an error was actually removed.
                FireErrorsChanged(property);
            }
        }

        protected void ClearErrorsForProperty(string property)
        {
            List<ErrorInfo> errors;
            if (this.CurrentErrors.TryGetValue(property, out errors))
            {
                this.CurrentErrors.Remove(property);
            }
            // Unlike ClearErrorFromProperty, this removes the key entirely and raises
            // ErrorsChanged even when the property had no errors.
            FireErrorsChanged(property);
        }

        public void AddErrorForProperty(
            string property,
            ErrorInfo error)
        {
            this.MakeOrCreatePropertyErrorList(property);

            // An error whose ErrorCode is already listed for this property is ignored without an
            // event. Its message and warning flag are therefore not replaced.
            if (CurrentErrors[property].SingleOrDefault(
                e => e.ErrorCode == error.ErrorCode) == null)
            {
                CurrentErrors[property].Add(error);
                FireErrorsChanged(property);
            }
        }

        #endregion


        #region IDisposable Members

        public void Dispose()
        {
            if (ErrorsChanged != null)
            {
                // Each delegate in the invocation list is unsubscribed, which leaves ErrorsChanged
                // null. The stored errors and the PropertyChanged subscribers are kept.
                foreach (var del in ErrorsChanged.GetInvocationList())
                {
                    ErrorsChanged -= (EventHandler<DataErrorsChangedEventArgs>)del;
                }
            }
        }

        #endregion
    }
}
