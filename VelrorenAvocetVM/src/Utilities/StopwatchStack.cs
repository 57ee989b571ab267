/*
 * Times nested sections as a stack. Push starts a stopwatch for a label and returns a "(D)BEG"
 * line, and Pop stops the most recent one and returns a matching "(D)END" line with its elapsed
 * seconds. Indentation is one tab per nesting level, and Pop measures the depth before removing,
 * so a section's begin and end lines line up. Example: Push("A") indents one tab, Push("B") two,
 * and the next Pop ends B with two tabs.
 */
using System.Collections.Generic;
using System.Text;
using System.Diagnostics;

namespace Velroren.AvocetVM.Utilities
{
    public class StopwatchStack
    {        
        private class DiagPair
        {
            private Stopwatch _watch;
            private string _key;

            public Stopwatch Watch { get { return _watch; } }
            public string Key { get { return _key; } }

            private DiagPair() { }
            public DiagPair(Stopwatch watch, string key)
            {
                _watch = watch;
                _key = key;
            }
        }

        /// <summary>
        /// 100 is only the initial capacity; deeper nesting grows the stack.
        /// </summary>
        private Stack<DiagPair> _messageStack = new Stack<DiagPair>(100);

        public string Push(string message)
        {
            Stopwatch sw = new Stopwatch();
            sw.Start();
            _messageStack.Push(new DiagPair(sw, message));

            int indentDepth = _messageStack.Count;

            return "(D)BEG" + new string('\t', indentDepth) + message;
        }

        public string Pop()
        {
            return _Pop();
        }

        private string _Pop()
        {
            string returnValue = string.Empty;
            int indentDepth = _messageStack.Count;

            // Popping an empty stack returns an empty string instead of throwing.
            if (indentDepth > 0)
            {
                DiagPair pair = _messageStack.Pop();
                pair.Watch.Stop();
                returnValue =
                    "(D)END"
                    + new string('\t', indentDepth)
                    + pair.Key 
                    + ".  Time elapsed (sec): "
                     + pair.Watch.Elapsed.TotalSeconds.ToString();
            }
            return returnValue;
        }

        /// <summary>
        /// Ends every open section innermost first, one line each.
        /// </summary>
        public string PopAll()
        {
            StringBuilder diagMessage = new StringBuilder();
            while (_messageStack.Count>0)
            {
                diagMessage.AppendLine(_Pop());
            }
            return diagMessage.ToString();

        }
    }
}
