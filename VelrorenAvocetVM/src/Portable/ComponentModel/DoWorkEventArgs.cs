namespace Velroren.AvocetVM.Portable.ComponentModel
{
    /// <summary>
    /// Provides data for the DoWork event handler, which you implement when you want
    /// to perform the time-consuming, asynchronous operation.
    /// </summary>
    public class DoWorkEventArgs : System.ComponentModel.CancelEventArgs
    {
        /// <summary>
        /// The argument is fixed at construction. The handler reports back through Result, and
        /// through the inherited Cancel flag to ask for cancellation.
        /// </summary>
        private readonly object _argument;

        /// <summary>
        /// Initializes a new instance of the DoWorkEventArgs class.
        /// </summary>
        /// <param name="argument">Indicates the argument gor the asynchronous operation.</param>
        public DoWorkEventArgs(object argument)
        {
            _argument = argument;
        }

        /// <summary>
        /// Represents the argument of the asynchronous operation.
        /// </summary>
        public object Argument
        {
            get { return _argument; }
        }

        /// <summary>
        /// Represents the result of the asynchronous operation.
        /// </summary>
        public object Result { get; set; }
    }
}
