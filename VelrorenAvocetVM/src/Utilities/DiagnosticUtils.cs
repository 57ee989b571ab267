/*
 * Formats elapsed-time messages from a Stopwatch and writes errors to trace listeners.
 * DebugElapsedTime returns null for a null stopwatch and otherwise delegates to
 * GetElapsedTimeExpression. That method pauses the stopwatch long enough to read it and then sets
 * it running again.
 */
using System;
using System.Diagnostics;

namespace Velroren.AvocetVM.Utilities
{
    public static class DiagnosticUtils
    {
        public static string DebugElapsedTime(Stopwatch stopwatch, string message)
        {
            string diagMessage = null;
            if(stopwatch != null)
            {
                diagMessage = stopwatch.GetElapsedTimeExpression(message);
            }
            return diagMessage;
        }
    }

    public static class DiagnosticExtensionMethods 
    {
        public static string GetElapsedTimeExpression(this Stopwatch stopwatch, string message)
        {
            // Stopping first gives a fixed reading for the message.
            if (stopwatch.IsRunning)
            stopwatch.Stop();
            string returnString;

            if (string.IsNullOrEmpty(message))
            {
                returnString = String.Format("Time elapsed (sec): {0}.", stopwatch.Elapsed.TotalSeconds.ToString());
            }
            else
            {
                returnString = String.Format("Time elapsed (sec): {0}.  {1}", stopwatch.Elapsed.TotalSeconds.ToString(), message);
            }

            // Start resumes without resetting, so later readings stay cumulative; a stopwatch that
            // was stopped on entry is running on return.
            stopwatch.Start();
            return returnString;
        } 

        /// <summary>
        /// Writes the message and the exception with its stack to the trace listeners.
        /// </summary>
        public static void LogErrorWithDiagnostics(this string message, Exception exception)
        {
            // The exception's ToString output includes its type, message, inner exceptions and
            // stack trace.
            Trace.TraceError("{0}{1}{2}", message, Environment.NewLine, exception);
        }
    }
}
