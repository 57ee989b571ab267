using System;
using System.Text;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Button on a dialog
    /// </summary>
    public class DialogButton
    {
        /// <summary>
        /// Set only on the shared static buttons, so their Text and Action stay fixed even though
        /// the setters are public.
        /// </summary>
        private bool _isLocked;
        private string _text;
        private DialogButtonAction _action;

        private static DialogButton _cancelButton;
        private static DialogButton _okButton;
        private static DialogButton _yesButton;
        private static DialogButton _noButton;

        /// <summary>
        /// Keeps callers from creating a button without text and an action.
        /// </summary>
        private DialogButton()
        {
        }

        /// <summary>
        /// Create a new instance of DialogButton
        /// </summary>
        /// <param name="action">Action of the button</param>
        /// <param name="text">Text of the button</param>
        public DialogButton(string text, DialogButtonAction action)
        {
            _text = text;
            _action = action;
        }

        /// <summary>
        /// Text of the button
        /// </summary>
        public string Text
        {
            get { return _text; }
            // Writes to a locked button are silently ignored; no exception is raised.
            set { if (!_isLocked) _text = value; }
        }

        /// <summary>
        /// Action of the button
        /// </summary>
        public DialogButtonAction Action
        {
            get { return _action; }
            // As with Text, a locked button keeps its action and the assignment is dropped without
            // notice.
            set { if (!_isLocked) _action = value; }
        }

        /// <summary>
        /// DialogButton with a "Cancel" action
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static DialogButton Cancel
        {
            get
            {
                // Created lazily on first access and cached. The localized text is read once, so a
                // later culture change does not update it. The check is not synchronized, so
                // concurrent first calls may each create an instance.
                if (_cancelButton == null)
                {
                    // The object initializer sets the lock after the constructor has assigned the
                    // text and action, so the constructor's own assignments are not blocked.
                    _cancelButton = new DialogButton(
                        Client.Resources.ResMgr.GetString("Cancel", "Cancel"),
                        DialogButtonAction.Cancel)
                    {
                        _isLocked = true
                    };
                }
                return _cancelButton;
            }
        }

        /// <summary>
        /// DialogButton with an "OK" action
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static DialogButton OK
        {
            get
            {
                // Same lazy, locked and cached pattern as Cancel. The resource key doubles as the
                // fallback text.
                if (_okButton == null)
                {
                    _okButton = new DialogButton(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("OK", "OK"), DialogButtonAction.OK)
                    {
                        _isLocked = true
                    };
                }
                return _okButton;
            }
        }

        /// <summary>
        /// DialogButton with an "Yes" action
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static DialogButton Yes
        {
            get
            {
                // Same lazy, locked and cached pattern as Cancel.
                if (_yesButton == null)
                {
                    _yesButton = new DialogButton(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("Yes", "Yes"), DialogButtonAction.Yes)
                    {
                        _isLocked = true
                    };
                }
                return _yesButton;
            }
        }

        /// <summary>
        /// DialogButton with an "No" action
        /// </summary>
        /// <remarks>
        /// Localized to the chrome's culture
        /// </remarks>
        public static DialogButton No
        {
            get
            {
                // Same lazy, locked and cached pattern as Cancel.
                if (_noButton == null)
                {
                    _noButton = new DialogButton(Velroren.AvocetVM.Client.Resources.ResMgr.GetString("No", "No"), DialogButtonAction.No)
                    {
                        _isLocked = true
                    };
                }
                return _noButton;
            }
        }
    }
}
