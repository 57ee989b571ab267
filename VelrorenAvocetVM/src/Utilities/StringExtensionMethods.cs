/*
 * String helpers for null-or-empty tests, lenient int parsing and replacing only the first match.
 */
using System;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Utilities
{
    public static class StringExtensionMethods
    {
        /// <summary>
        /// As an extension method it can be called on a null reference, and it returns true then.
        /// </summary>
        public static bool IsNullOrEmpty(this string This)
        {
            if (string.IsNullOrEmpty(This))
                return true;
            return false;
        }

        /// <summary>
        /// Return the int value or NULL.
        /// </summary>
        /// <param name="val">String to parse</param>
        public static int? ToIntValue(this string val)
        {
            // The result stays null for null, empty or unparseable text, such as "12a" or a number
            // beyond int range; "42" gives 42.
            int? intValue = null;

            int valueInt = 0;
            if (!string.IsNullOrEmpty(val))
            {
                if (int.TryParse(val, out valueInt))
                {
                    intValue = valueInt;
                }
            }

            return intValue;
        }

        /// <summary>
        /// Replace the fisrt occurrence of a string
        /// </summary>
        public static string ReplaceFirstOccurrence(this string value, string oldValue, string newValue)
        {
            if (!string.IsNullOrEmpty(value))
            {
                int index = value.IndexOf(oldValue);
                if (index < 0)
                    return value;
                // Cuts oldValue out at its first position and inserts newValue there, so "a-b-c"
                // with "-" and "+" becomes "a+b-c". A null or empty value comes back unchanged.
                return value.Remove(index, oldValue.Length).Insert(index, newValue);
            }
            return value;
        }
    }
}
