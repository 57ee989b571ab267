using System;
using System.Data;

namespace MobileClientObjectsShared.Screens
{
    /// <summary>
    /// EventArgs used to pass information about the WhileSettingCurrentRecord event
    /// </summary>
    public class WhileSettingCurrentRecordArgs : EventArgs
    {
        private bool _handled = false;

        /// <summary>
        /// Initializes a new instance of the WhileSettingCurrentRecordArgs object
        /// </summary>
        /// <param name="sourceRow">The row of data that will be the new Current Record</param>
        /// <param name="cancel">Used to cancel the setting of the Current Record</param>
        public WhileSettingCurrentRecordArgs(DataRow sourceRow, bool cancel = false)
        {
            // The row is stored as given, null included, and only the constructor sets it.
            SourceRow = sourceRow;
            // The cancel argument seeds Handled, so passing true makes the event start out
            // cancelled. Handlers can still change it afterwards.
            _handled = cancel;
        }

        /// <summary>
        /// The row of data to be set as the Current Record
        /// </summary>
        public DataRow SourceRow { get; private set; }

        /// <summary>
        /// When set to true the setting of the current record will be canceled
        /// </summary>
        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }
    }
}
