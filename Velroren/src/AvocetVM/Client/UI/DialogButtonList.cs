using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Lists of message box buttons
    /// </summary>
    public static class DialogButtonList
    {
        /// <summary>
        /// Each list is built once on first use and shared by every caller. Being read-only, it
        /// cannot be changed to add or remove buttons for everyone.
        /// </summary>
        private static ReadOnlyList<DialogButton> _oK;
        private static ReadOnlyList<DialogButton> _oKCancel;
        private static ReadOnlyList<DialogButton> _yesNoCancel;
        private static ReadOnlyList<DialogButton> _yesNo;

        /// <summary>
        /// List of DialogButtons containing a DialogButton.OK button
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static IEnumerable<DialogButton> OK
        {
            get
            {
                // The list holds the shared locked DialogButton instances, so their text reflects
                // the culture that was active when each button was first built.
                if (_oK == null)
                {
                    _oK = new ReadOnlyList<DialogButton>(new DialogButton[] { DialogButton.OK });
                }
                return _oK;
            }
        }

        /// <summary>
        /// List of DialogButtons containing DialogButton.OK and DialogButton.Cancel buttons
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static IEnumerable<DialogButton> OKCancel
        {
            get
            {
                if (_oKCancel == null)
                {
                    // The order of the array is the order in which the buttons are listed, OK
                    // first.
                    _oKCancel = new ReadOnlyList<DialogButton>(new DialogButton[] { DialogButton.OK, DialogButton.Cancel });
                }
                return _oKCancel;
            }
        }

        /// <summary>
        /// List of DialogButtons containing DialogButton.Yes, DialogButton.No, and DialogButton.Cancel buttons
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static IEnumerable<DialogButton> YesNoCancel
        {
            get
            {
                if (_yesNoCancel == null)
                {
                    // Yes, No, then Cancel. Consumers that rely on position depend on this order.
                    _yesNoCancel = new ReadOnlyList<DialogButton>(new DialogButton[] { DialogButton.Yes, DialogButton.No, DialogButton.Cancel });
                }
                return _yesNoCancel;
            }
        }

        /// <summary>
        /// List of DialogButtons containing DialogButton.Yes and DialogButton.No buttons
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static IEnumerable<DialogButton> YesNo
        {
            get
            {
                if (_yesNo == null)
                {
                    // Reuses the same Yes and No instances that YesNoCancel holds.
                    _yesNo = new ReadOnlyList<DialogButton>(new DialogButton[] { DialogButton.Yes, DialogButton.No });
                }
                return _yesNo;
            }
        }
    }
}
