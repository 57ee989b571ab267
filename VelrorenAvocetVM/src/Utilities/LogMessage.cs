using System;

namespace Velroren.AvocetVM.Utilities {
    /// <summary>
    /// Logging message. Used by exception and information logging methods.
    /// </summary>
    public class LogMessage {
        /// <summary>
        /// Logging message timestamp
        /// </summary>
        public DateTime Timestamp {
            get;
            set;
        }

        /// <summary>
        /// Logging message.
        /// </summary>
        public string Message {
            get;
            set;
        }

        /// <summary>
        /// Logging message status: "OK", "WARNING", "INFORMATION", "ERROR"
        /// </summary>
        public string Status {
            get;
            set;
        }

        /// <summary>
        /// Exception stack trace.
        /// </summary>
        public string ExceptionStackTrace {
            get;
            set;
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="timestamp">Logging message timestamp.</param>
        /// <param name="message">Logging message.</param>
        /// <param name="status">Status: "OK", "WARNING", "INFORMATION", "ERROR"</param>
        public LogMessage(DateTime timestamp, string message, string status) :
            this(timestamp, message, status, string.Empty) {
        }

        /// <summary>
        /// Contructor for exceptions.
        /// </summary>
        /// <param name="ex">Exception</param>
        public LogMessage(Exception ex) :
            this(DateTime.Now, ex.Message, "ERROR", ex.ToString()) {
        }

        /// <summary>
        /// Contructor for exceptions.
        /// </summary>
        /// <param name="ex">Exception</param>
        /// <param name="exceptionMessage">Contextual exception message</param>
        public LogMessage(Exception ex, string exceptionMessage) :
            this(DateTime.Now, exceptionMessage, "ERROR", ex.ToString()) {
        }

        /// <summary>
        /// Contructor for information.
        /// </summary>
        /// <param name="message">Log message information.</param>
        public LogMessage(string message) :
            this(DateTime.Now, message, "OK", string.Empty) {
        }

        /// <summary>
        /// Contructor.
        /// </summary>
        /// <param name="timestamp">Logging message timestamp.</param>
        /// <param name="message">Logging message.</param>
        /// <param name="status">Status: "OK", "WARNING", "INFORMATION", "ERROR"</param>
        public LogMessage(DateTime timestamp, string message, string status, string exceptionStackTrace) {
            // Every other constructor chains to this one. The exception forms stamp DateTime.Now
            // in local time with status "ERROR"; the message-only form uses "OK". Status is stored
            // as given and not checked against the listed values.
            this.Timestamp = timestamp;
            this.Message = message;
            this.Status = status;
            // A null stack trace becomes an empty string, so ExceptionStackTrace is never null
            // right after construction. The setter can still assign null later.
            this.ExceptionStackTrace = (exceptionStackTrace == null ? string.Empty : exceptionStackTrace);
        }
    }
}
