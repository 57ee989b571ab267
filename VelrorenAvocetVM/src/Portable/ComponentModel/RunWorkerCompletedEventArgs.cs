using System;
using System.ComponentModel;

namespace Velroren.AvocetVM.Portable.ComponentModel
{
    /// <summary>
    /// Provides data for the RunWorkerCompleted event.
    /// </summary>
    public class RunWorkerCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private readonly object _result;

        /// <summary>
        /// Initializes a new instance of the System.ComponentModel.AsyncCompletedEventArgs
        /// class.
        /// </summary>
        /// <param name="result"></param>
        /// <param name="error"></param>
        /// <param name="cancelled"></param>
        public RunWorkerCompletedEventArgs(object result, Exception error, bool cancelled)
            : base(error, cancelled, null)
        {
            // The base receives null for its user state, so UserState on these arguments is always
            // null.
            _result = result;
        }

        /// <summary>
        /// Gets the value of the result associated with the asynchronous operation.
        /// </summary>
        public object Result
        {
            get
            {
                // This throws when Error is set or the work was cancelled, so callers must check
                // Error and Cancelled before reading Result.
                base.RaiseExceptionIfNecessary();
                return _result;
            }
        }

        /// <summary>
        /// Gets the unique identifier for the asynchronous operation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new object UserState
        {
            // This hides the base member only to keep it out of editor listings; it always returns
            // null here.
            get { return base.UserState; }
        }
    }
}
