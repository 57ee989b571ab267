using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

using Velroren.AvocetVM.Validation;
using Velroren.AvocetVM.Calculation;
using Velroren.AvocetVM.Calculation.Core;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.UI
{
    /// <summary>
    /// Event args to use for sending status messages from the view to the
    /// window frame class.
    /// </summary>
    [Serializable]
    public class StatusMessageEventArgs : EventArgs
    {
        #region Private fields

        /// <summary>
        /// Never assigned, so it stays null; every constructor that passes it starts the message
        /// with no progress value, which hides the progress indicator.
        /// </summary>
        static readonly int? _defaultProgress;
        const ValidationLevel _defaultValidationLevel = ValidationLevel.Info;

        /// <summary>
        /// Equal to int.MaxValue. A progress value this high is the marker for an indeterminate
        /// indicator, not a percentage, so real progress values must stay below it.
        /// </summary>
        public const int IndeterminateProgress = int.MaxValue;

        ValidationLevel _validationLevel;
        int? _progress;
        Exception _ex;
        string _message;
        string _currentItem;
        StatusMessageEventTarget _target;
        bool _keepLastScreenMsg;
        bool _reportingProgress;

        #endregion

        // constructor --------------------------------------------
        internal StatusMessageEventArgs()
        {
            // The default target is None, so an instance built here does nothing until a factory
            // method sets Target.
            _Initialize(
                StatusMessageEventTarget.None,
                String.Empty,
                null,
                _defaultValidationLevel,
                true,
                false,
                _defaultProgress,
                null
            );
        }

        /// <summary>
        /// Target ClearAll with an empty message and no progress, so the receiver can clear every
        /// area in one event.
        /// </summary>
        public static StatusMessageEventArgs CreateClearAllMessage()
        {
            StatusMessageEventArgs esmArgs =
                new StatusMessageEventArgs();

            esmArgs.Target = StatusMessageEventTarget.ClearAll;

            return esmArgs;
        }

        public static StatusMessageEventArgs CreateEmptyMainMessage()
        {
            // Goes through the MainMessage constructor, so Target is MainMessage,
            // KeepLastScreenMsg is true and Progress is null.
            return new StatusMessageEventArgs(String.Empty);
        }

        /// <summary>
        /// Builds a MainMessage and then overwrites Target, so the other fields keep their
        /// MainMessage defaults.
        /// </summary>
        public static StatusMessageEventArgs CreateEmptyStatusMessageForSpecificTarget(StatusMessageEventTarget target)
        {
            StatusMessageEventArgs esmArgs =
                StatusMessageEventArgs.CreateEmptyMainMessage();

            esmArgs.Target = target;

            return esmArgs;
        }
        
        /// <summary>
        /// An Info-level empty ValidationMessage, used to clear the validation area.
        /// </summary>
        public static StatusMessageEventArgs CreateEmptyValidationMessage()
        {
            return new StatusMessageEventArgs(ValidationLevel.Info, string.Empty);
        }

        /// <summary>
        /// The progress constructor sets ReportingProgress to true; Progress is then set to null so
        /// the receiver hides the indicator while still handling the event as progress.
        /// </summary>
        public static StatusMessageEventArgs CreateProgressCompletedMessage()
        {
            StatusMessageEventArgs esmp = new StatusMessageEventArgs(0);
            esmp.Progress = null;
            return esmp;
        }

        /// <summary>
        /// Target ParseMessage tells the receiver to parse the text rather than show it as given.
        /// </summary>
        public static StatusMessageEventArgs CreateParsableMessage(string message)
        {
            StatusMessageEventArgs esmArgs =
                new StatusMessageEventArgs(message);

            esmArgs.Target = StatusMessageEventTarget.ParseMessage;

            return esmArgs;
        }

        public static StatusMessageEventArgs CreateProgressIndeterminateMessage()
        {
            // Sends IndeterminateProgress through the progress constructor, so ReportingProgress
            // is true and KeepLastScreenMsg is false.
            return new StatusMessageEventArgs(IndeterminateProgress);
        }

        #region Constructors for MainMessage events

        public StatusMessageEventArgs(string message, string currentItem = null)
        {
            _Initialize(StatusMessageEventTarget.MainMessage, message, null, 
                        _defaultValidationLevel, true, false, _defaultProgress, currentItem);
        }

        public StatusMessageEventArgs(string message, Exception ex)
        {
            _Initialize(StatusMessageEventTarget.MainMessage, message, ex,
                        _defaultValidationLevel, true, false, _defaultProgress, null);
        }

        /// <summary>
        /// Reads ex.Message, so a null exception throws NullReferenceException here.
        /// </summary>
        public StatusMessageEventArgs(Exception ex)
        {
            _Initialize(StatusMessageEventTarget.MainMessage, ex.Message, ex,
                        _defaultValidationLevel, true, false, _defaultProgress, null);
        }

        /// <summary>
        /// Create a MainMessage event.  The caller has the option of
        /// specifying whether the message is displayed along with
        /// all previous screens or replaces the last message.  If
        /// you display a message that should be maintained (visible)
        /// during all subsequent user interactions, set KeepLastScreenMsg = false.
        /// Default of true is ok for almost all situations.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="keepLastScreenMessage"></param>
        /// <param name="currentItem"></param>
        public StatusMessageEventArgs(string message, bool keepLastScreenMessage, string currentItem = null)
        {
            _Initialize(StatusMessageEventTarget.MainMessage, message, null,
                        _defaultValidationLevel, keepLastScreenMessage, false, _defaultProgress, currentItem);
        }
        #endregion

        #region Constructors for ValidationMessage events

        public StatusMessageEventArgs(ValidationLevel level, string validationMessage)
        {
            _Initialize(StatusMessageEventTarget.ValidationMessage,
                        validationMessage, null, level, true, false, _defaultProgress, null);
        }

        public StatusMessageEventArgs(ValidationLevel level, string validationMessage, Exception ex)
        {
            _Initialize(StatusMessageEventTarget.ValidationMessage,
                        validationMessage, ex, level, true, false, _defaultProgress, null);
        }

        #endregion

        #region Constructors for ProgressMessage events
        /// <summary>
        /// Progress messages always use Info level and KeepLastScreenMsg false, so each update
        /// replaces the last one on screen.
        /// </summary>
        public StatusMessageEventArgs(int progress, string message)
        {
            _Initialize(StatusMessageEventTarget.ProgressMessage,
                        message, null, ValidationLevel.Info, false, true, progress, null);
        }
        /// <summary>
        /// Message stays null, unlike the MainMessage constructors.
        /// </summary>
        public StatusMessageEventArgs(int progress)
        {
            _Initialize(StatusMessageEventTarget.ProgressMessage,
                        null, null, ValidationLevel.Info, false, true, progress, null);
        }
        #endregion

        /// <summary>
        /// Every constructor funnels through here so that all eight fields are set on each path.
        /// </summary>
        private void _Initialize(StatusMessageEventTarget target, string message, Exception ex,
                                        ValidationLevel validationLevel, 
                                        bool keepLastScreenMsg, bool reportingProgress, 
                                        int? progress, string currentItem = null)
        {
            _target = target;
            _message = message;
            _ex = ex;
            _validationLevel = validationLevel;
            _keepLastScreenMsg = keepLastScreenMsg;
            _reportingProgress = reportingProgress;
            _progress = progress;
            _currentItem = currentItem;
        }

        /// <summary>
        /// Level of severity of the validation message.
        /// </summary>
        public ValidationLevel ValidationLevel 
        { 
            [DebuggerStepThrough]
            get { return _validationLevel; } 
        }

        /// <summary>
        /// This is a nullable int.  A null result indicates the 
        /// progress indicator should be hidden (for both MainMessage and ProgressMessage targets).
        /// </summary>
        public int? Progress 
        { 
            [DebuggerStepThrough]
            get { return _progress; } 
            [DebuggerStepThrough]
            set { _progress = value; } 
        }

        public Exception Ex { [DebuggerStepThrough] get { return _ex; } }

        public string Message { [DebuggerStepThrough] get { return _message; } }

        public string CurrentItem { [DebuggerStepThrough]get { return _currentItem; } }

        public StatusMessageEventTarget Target
        {
            [DebuggerStepThrough]
            get { return _target; }
            [DebuggerStepThrough]
            set { _target = value; }
        }

        public bool KeepLastScreenMsg
        {
            [DebuggerStepThrough]
            get { return _keepLastScreenMsg; }
            [DebuggerStepThrough]
            set { _keepLastScreenMsg = value; }
        }

        public bool ReportingProgress
        {
            [DebuggerStepThrough]
            get { return _reportingProgress; }
            [DebuggerStepThrough]
            set { _reportingProgress = value; }
        }

        /// <summary>
        /// Converts a CalcResultInfo result (Valid, Info, Warnings, Errors) to a set of
        /// StatusMessageEventArgs (validation levels of Info, Warning, and Error).
        /// 
        /// If the <paramref name="info"/> is valid, the method checks the Infos - if
        /// there are Infos available, they are returnd for display.  Otherwise, a "Ready"
        /// message is return, to switch back to the Ready state.
        /// 
        /// If the info is not valid, the Errors are displayed first, followed by the
        /// warnings.  The warnings are only displayed if there are no errors.
        /// 
        /// Note that not all actions that result in a check for errors actually use CalcResultInfo.
        /// Check Validity after edit is an example of a method that doesn't, though the concept is
        /// similar.
        /// </summary>
        public static IEnumerable<StatusMessageEventArgs> ToStatusMessageEventArgsSet(CalcResultInfo info)
        {
            // A new list is built on every call; callers own it and may change it.
            List<StatusMessageEventArgs> retVal = new List<StatusMessageEventArgs>();

            if (!info.IsValid)
            {
                // Iterates backwards, so the last error is added first and the output reverses the
                // source order.
                for (int i = info.Errors.Count - 1; i >= 0; i--)
                {
                    retVal.Add(new StatusMessageEventArgs(new CalculationException(info.Errors[i].Text)));
                }

                // Warnings are only added when an invalid result has no errors; with any error
                // present they are dropped.
                if (info.Errors.Count <= 0)
                {
                    for (int i = info.Warnings.Count - 1; i >= 0; i--)
                    {
                        // Warnings go out as MainMessage events at Info level, not as
                        // ValidationMessage events.
                        retVal.Add(new StatusMessageEventArgs(info.Warnings[i].Text));
                    }
                }
            }
            else if (info.Infos.Count > 0)
            {
                for (int i = info.Infos.Count - 1; i >= 0; i--)
                {
                    // Valid infos are also added in reverse order.
                    retVal.Add(new StatusMessageEventArgs(info.Infos[i].Text));
                }
            }
            else
            {
                // With a valid result and no infos, a single "Ready" message returns the display
                // to its idle state; the list is never empty on this path.
                retVal.Add(new StatusMessageEventArgs(ResMgr.GetString("Ready", "Ready")));
            }

            return retVal;
        }
    }
}
