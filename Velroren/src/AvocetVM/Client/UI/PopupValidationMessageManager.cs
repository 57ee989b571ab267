using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml.Serialization;

using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Allows messages to be sent to a PopupValidationDialog
    /// </summary>
    public class PopupValidationMessageSet
    {
        private int _upperLimit;
        private bool _isUpperLimitPassed;
        private string _header;
        private List<IPopupValidationMessage> _messages = new List<IPopupValidationMessage>();

        /// <summary>
        /// Hidden so that every set has an explicit limit.
        /// </summary>
        private PopupValidationMessageSet() { }

        /// <summary>
        /// Create a new instance of PopupValidationMessageSet
        /// </summary>
        /// <param name="upperLimit">The number of messages to shown in the dialog</param>
        public PopupValidationMessageSet(int upperLimit)
        {
            // A limit of zero or less makes the set reject every message.
            _upperLimit = upperLimit;
        }

        /// <summary>
        /// Append a message to the message set
        /// </summary>
        /// <param name="message">Message to append</param>
        /// <returns>False if the message was not appended because the upper limit would have been passed</returns>
        public bool AppendMessage(IPopupValidationMessage message)
        {
            // Example: with a limit of 3, the fourth append is refused and the set keeps 3
            // messages.
            if (_messages.Count < _upperLimit)
            {
                _messages.Add(message);
                // A successful append clears the flag. Since the set never shrinks, once the limit
                // is reached every later append sets it again.
                _isUpperLimitPassed = false;
            }
            else
            {
                _isUpperLimitPassed = true;
            }

            return !_isUpperLimitPassed;
        }

        /// <summary>
        /// True if the upper limit can passed
        /// </summary>
        public bool IsUpperLimitPassed
        {
            // True when the most recent append was refused. _Show then adds an ellipsis line after
            // the set's messages.
            get { return _isUpperLimitPassed; }
        }

        /// <summary>
        /// Optional header - appears before the messages
        /// </summary>
        public string Header
        {
            get { return _header; }
            set { _header = value; }
        }

        /// <summary>
        /// Messages in the set - collection is read only
        /// </summary>
        public IEnumerable<IPopupValidationMessage> Messages
        {
            // Returns the inner list typed as IEnumerable. A caller that casts it back to a list
            // can still change it.
            get { return _messages; }
        }

        /// <summary>
        /// True if the collection has any messages
        /// </summary>
        public bool HasMessages
        {
            get { return _messages.Count > 0; }
        }

        /// <summary>
        /// Count of messages in the collection
        /// </summary>
        public int MessageCount
        {
            get { return _messages.Count; }
        }

        /// <summary>
        /// Upper limit
        /// </summary>
        public int UpperLimit
        {
            get { return _upperLimit; }
        }
    }

    /// <summary>
    /// Manages what PopupValidationMessageSets can be included in a PopupValidationMessageBox
    /// </summary>
    public class PopupValidationMessageManager
    {
        /// <summary>
        /// Show the popup validation messages
        /// </summary>
        /// <param name="messageBoxWrapper">IMessageBoxWrapper to use to show the message box</param>
        /// <param name="message">Message to show</param>
        /// <param name="caption">Caption of the message box</param>
        /// <param name="icon">Image to appear in the message box</param>
        /// <param name="buttons">Buttons that will apear in the messagebox</param>
        /// <returns>
        /// A value from DialogButtonAction showing the button clicked to dimiss the message box.
        /// Returns DialogButtonAction.None if there are no messages to show.
        /// </returns>
        public static DialogButtonAction Show(IMessageBoxWrapper messageBoxWrapper, IPopupValidationMessage message, string caption,
            MessageBoxWrapperImage icon, DialogButtonActionList buttons = DialogButtonActionList.OK)
        {
            // A limit of one, so the single message is always kept.
            var set = new PopupValidationMessageSet(1);
            set.AppendMessage(message);
            return _Show(messageBoxWrapper, new PopupValidationMessageSet[] { set }, caption, icon, buttons);
        }

        /// <summary>
        /// Show the popup validation messages
        /// </summary>
        /// <param name="messageBoxWrapper">IMessageBoxWrapper to use to show the message box</param>
        /// <param name="messageSet">Message set to show</param>
        /// <param name="caption">Caption of the message box</param>
        /// <param name="icon">Image to appear in the message box</param>
        /// <param name="buttons">Buttons that will apear in the messagebox</param>
        /// <returns>
        /// A value from DialogButtonAction showing the button clicked to dimiss the message box.
        /// Returns DialogButtonAction.None if there are no messages to show.
        /// </returns>
        public static DialogButtonAction Show(IMessageBoxWrapper messageBoxWrapper, PopupValidationMessageSet messageSet, string caption,
            MessageBoxWrapperImage icon, DialogButtonActionList buttons = DialogButtonActionList.OK)
        {
            return _Show(messageBoxWrapper, new PopupValidationMessageSet[] { messageSet }, caption, icon, buttons);
        }

        /// <summary>
        /// Show the popup validation messages
        /// </summary>
        /// <param name="messageBoxWrapper">IMessageBoxWrapper to use to show the message box</param>
        /// <param name="messageSets">Message sets to show</param>
        /// <param name="caption">Caption of the message box</param>
        /// <param name="icon">Image to appear in the message box</param>
        /// <param name="buttons">Buttons that will apear in the messagebox</param>
        /// <returns>
        /// A value from DialogButtonAction showing the button clicked to dimiss the message box.
        /// Returns DialogButtonAction.None if there are no messages to show.
        /// </returns>
        public static DialogButtonAction Show(IMessageBoxWrapper messageBoxWrapper, IEnumerable<PopupValidationMessageSet> messageSets, string caption,
            MessageBoxWrapperImage icon, DialogButtonActionList buttons = DialogButtonActionList.OK)
        {
            return _Show(messageBoxWrapper, messageSets, caption, icon, buttons);
        }

        private static DialogButtonAction _Show(IMessageBoxWrapper messageBoxWrapper, IEnumerable<PopupValidationMessageSet> messageSets,
            string caption, MessageBoxWrapperImage icon, DialogButtonActionList buttons)
        {
            var result = DialogButtonAction.None;
            // Null or empty input shows nothing and returns None.
            if (messageSets.HasValues())
            {
                int messageCount = 0;
                var sb = new StringBuilder();

                foreach (var messageSet in messageSets)
                {
                    // Sets without messages are skipped entirely, header included.
                    if (messageSet.MessageCount > 0)
                    {
                        // A null header adds nothing; an empty header still adds two blank lines.
                        if (messageSet.Header != null)
                        {
                            sb.AppendLine(messageSet.Header);
                            sb.AppendLine();
                        }

                        foreach (var message in messageSet.Messages)
                        {
                            sb.AppendLine(message.Message);
                            messageCount++;
                        }

                        // The ellipsis marks that the set refused a message. It does not count as
                        // a message.
                        if (messageSet.IsUpperLimitPassed)
                        {
                            sb.AppendLine("...");
                        }
                        // A blank line separates this set from the next one.
                        sb.AppendLine();
                    }
                }

                // When every set is empty, no box is shown and None is returned.
                if (messageCount > 0)
                {
                    DialogButtonAction? dialogButtonActionDefault = null;
                    // OK is the default button only for the plain OK list. Other lists pass null
                    // and leave the default to the wrapper.
                    if (buttons == DialogButtonActionList.OK)
                        dialogButtonActionDefault = DialogButtonAction.OK;

                    result = messageBoxWrapper.Show(sb.ToString(), caption, buttons, icon, dialogButtonActionDefault);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// PopupValidationMessage that is free form
    /// </summary>
    public class SimplePopupValidationMessage : IPopupValidationMessage
    {
        private string _message;

        /// <summary>
        /// Hidden so that every message has text.
        /// </summary>
        private SimplePopupValidationMessage() { }

        /// <summary>
        /// Create a new instance of SimplePopupValidationMessage
        /// </summary>
        public SimplePopupValidationMessage(string message)
        {
            _message = message;
        }

        /// <summary>
        /// Message text
        /// </summary>
        public string Message
        {
            get { return _message; }
        }
    }

    /// <summary>
    /// PopupValidationMessage has a date/time and a message
    /// </summary>
    public class PopupValidationMessage : IPopupValidationMessage
    {
        private DateTime _start;
        private string _message;

        private PopupValidationMessage() { }

        /// <summary>
        /// Create a new instance of PopupValidationMessage
        /// </summary>
        public PopupValidationMessage(DateTime start, string datedMessage)
        {
            _start = start;
            // The text is fixed at construction as "date - text". Formatting uses
            // DateUtils.ToShortestString.
            _message = string.Format("{0} - {1}", DateUtils.ToShortestString(_start), datedMessage);
        }

        /// <summary>
        /// Date/time of the message
        /// </summary>
        public DateTime Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Dated message with a formatted date - is read only
        /// </summary>
        public string Message
        {
            get { return _message; }
        }
    }
}
