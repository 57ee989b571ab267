/*
 * Rewrites a reflection type name into C# generic syntax in one left-to-right scan: _ParseType
 * reads a name, recurses into each bracketed generic argument, and calls _SkipToClosingBracket to
 * step over that argument's assembly part. One position index, passed by ref, is shared by every
 * call, so each call leaves it just past what it consumed.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace Velroren.AvocetVM.Serialization
{
    /// <summary>
    /// Turns the reflection name of a generic type into C# syntax, e.g.
    /// "System.Collections.Generic.Dictionary`2[[System.String, mscorlib],[System.Int32, mscorlib]]"
    /// into "System.Collections.Generic.Dictionary&lt;System.String,System.Int32&gt;". Assembly parts
    /// are dropped; array suffixes are kept.
    /// </summary>
    public static class GenericsParser
    {
        public static string GetFullName(string typeName)
        {
            int position = 0;
            // Parsing starts at index 0, and any text left after the type and its array suffixes
            // is ignored.
            return _ParseType(typeName, ref position);
        }

        private static string _ParseType(string text, ref int position)
        {
            var name = new StringBuilder();
            while (position < text.Length && text[position] != '[' && text[position] != ']' && text[position] != ',')
            {
                name.Append(text[position++]);
            }
            string result = name.ToString().Trim();

            // Generic arguments: "[[arg, assembly],[arg, assembly]]"
            if (result.Contains("`") && position + 1 < text.Length && text[position] == '[' && text[position + 1] == '[')
            {
                var arguments = new List<string>();
                // Skips the outer '['. Each pass then consumes one "[arg, assembly]" and its
                // trailing comma. For Dictionary`2[[System.String, mscorlib],[System.Int32,
                // mscorlib]] the passes yield System.String and System.Int32, and the loop stops
                // at the outer ']'.
                position++;
                while (text[position] == '[')
                {
                    position++;
                    arguments.Add(_ParseType(text, ref position));
                    _SkipToClosingBracket(text, ref position);
                    if (text[position] == ',')
                    {
                        position++;
                    }
                }
                position++;
                // Drops the arity marker, so Dictionary`2 becomes
                // Dictionary<System.String,System.Int32>.
                result = Regex.Replace(result, @"`\d+", "") + "<" + string.Join(",", arguments) + ">";
            }

            // Each "[]" pair after the name is kept as an array suffix, so System.String[] stays
            // System.String[].
            while (position + 1 < text.Length && text[position] == '[' && text[position + 1] == ']')
            {
                result += "[]";
                position += 2;
            }
            return result;
        }

        /// <summary>
        /// Moves past the assembly part of a generic argument and its closing bracket.
        /// </summary>
        private static void _SkipToClosingBracket(string text, ref int position)
        {
            int depth = 0;
            // Depth counts brackets opened inside the skipped text, so only a ']' at depth 0 ends
            // the argument.
            while (text[position] != ']' || depth > 0)
            {
                if (text[position] == '[')
                {
                    depth++;
                }
                else if (text[position] == ']')
                {
                    depth--;
                }
                position++;
            }
            position++;
        }
    }
}
