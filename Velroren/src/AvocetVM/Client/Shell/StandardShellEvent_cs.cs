using System;

namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// Base class for all event objects vended by <see cref="Velroren.AvocetVM.Client.Shell" />
    /// </summary>
    public class StandardShellEvent {
    }

    /// <summary>
    /// Event provides a general mechanism to provide arbitrary status messages in Shell applications which can raise this event
    /// </summary>
    public class StatusMessageEvent : StandardShellEvent {

        /// <summary>
        /// Factory produces an event based on a formatted string and subsequent parameter objects
        /// </summary>
        public static StatusMessageEvent FromFormat(string format, params Object[] values) { return From(String.Format(format, values)); }

        /// <summary>
        /// Factory produces an event based on a <see cref="String"/>
        /// </summary>
        public static StatusMessageEvent From(String message) { return new StatusMessageEvent(null, message ?? String.Empty); }

        /// <summary>
        /// Factory produces an event based on a <see cref="Exception"/> message below
        /// </summary>
        public static StatusMessageEvent From(Exception exception) { return new StatusMessageEvent(exception, String.Empty); }

        /// <summary>
        /// General purpose constructor vends an event consisting of an optional <see cref="Exception"/> and or a <see cref="String"/>
        /// message
        /// </summary>
        public static StatusMessageEvent From(String message, Exception exception) { return new StatusMessageEvent(exception, message ?? String.Empty); }

        /// <summary>
        /// Provides status text to be displayed in the shell status display area
        /// </summary>
        public String Message { get; private set; }

        /// <summary>
        /// Provides an <see cref="Exception"/> object in some usage scenarios to provide more robust debugging of user reported 
        /// failures
        /// </summary>
        public Exception Error { get; private set; }

        /// <summary>
        /// constructor is private - use static factory methods.
        /// </summary>
        /// <remarks>
        /// This restriction is only because handling of values will likely get more sophisticated in the future and this is a 
        /// safeguard against implementing specific client code which is not written for generality
        /// </remarks>
        private StatusMessageEvent(Exception exception, String message) {
            // Either value may come through from the factories; Error is null for plain message
            // events.
            this.Error = exception;
            // Never null: every factory replaces a null message with an empty string, and the
            // exception factory always uses an empty string.
            this.Message = message;
        }
    }
}
