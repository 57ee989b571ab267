/*
 * Keeps trace output in memory as whole lines. Write adds text to a pending line, and WriteLine
 * finishes that line and stores it. Both lock the list, so concurrent calls cannot mix parts of
 * two lines.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace AvocetMobile.Shell.Services
{
    /// <summary>
    /// Trace listener that keeps the written trace lines in memory.
    /// </summary>
    public class MemoryTraceListener : TraceListener
    {
        private readonly List<string> _lines = new List<string>();
        private readonly StringBuilder _currentLine = new StringBuilder();

        public override void Write(string message)
        {
            lock (_lines)
            {
                _currentLine.Append(message);
            }
        }

        public override void WriteLine(string message)
        {
            lock (_lines)
            {
                _currentLine.Append(message);
                _lines.Add(_currentLine.ToString());
                // Text from Write calls stays out of the list until a WriteLine ends its line.
                _currentLine.Clear();
            }
        }
    }
}
