/*
 * Debug-only tracing hooks plus fixed local endpoint values. Every DebugPrintTrace overload
 * carries Conditional("DEBUG"), so calls to them, including evaluation of their arguments, are
 * dropped from builds without the DEBUG symbol. The parameterless overload captures the caller's
 * stack frame and breaks into an attached debugger. MyEndpoint formats an HTTP handler address
 * around MyIp, the loopback address.
 */
using System;
using System.Diagnostics;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Utilities
{
    public static class DebugUtils
    {
        [Conditional("DEBUG")]
        public static void DebugPrintTrace()
        {
            // GetFrame(1) is the caller's frame, since frame 0 is this method; passing true
            // requests file and line information.
            StackFrame frame = new StackTrace(true).GetFrame(1);
            
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        [Conditional("DEBUG")]
        public static void DebugPrintTrace(string message)
        {
        }

        [Conditional("DEBUG")]
        public static void DebugPrintTrace(Exception ex, string message)
        {
        }

        [Conditional("DEBUG")]
        public static void DebugPrintTrace(Exception ex)
        {            
            StackFrame frame = new StackTrace(true).GetFrame(1);            
        }

        [Conditional("DEBUG")]
        public static void DebugPrintTrace(AggregateException ex, int depth = 0)
        {            

            foreach (var aggException in ex.InnerExceptions)
            {
                var otherException = aggException as AggregateException;       
            }
        }

        public static string MyIp { get { return "127.0.0.1"; } }

        public static string MyEndpoint
        {
            get
            {
                return string.Format(
                    "http://{0}/AvocetServer/BLInvokeHandler.ashx",
                    MyIp);
            }
        }
    }
}
