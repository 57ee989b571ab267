/*
 * Static helpers for building delimited lookup keys from DataRow columns, XElement attributes or
 * plain strings, converting possibly-null sequences into arrays, lists, sets and dictionaries,
 * parsing colors, enums, integers, comparison operators and comma-separated byte lists, creating
 * and hashing ids, and merging the children of one XML document into another. Every public GetKey
 * overload that takes a DataRow or XElement passes its work to one of the private _GetKey methods.
 * Those methods walk the columns in the order given and put the delimiter between values, never
 * before the first or after the last. Most overloads use "|" as the delimiter unless one is passed
 * in.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Velroren.AvocetVM.Portable.Media;
using Velroren.AvocetVM.Portable.Security;
using Org.BouncyCastle.Crypto.Digests;
using TraceLevel = System.Diagnostics.TraceLevel;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Media;
using System.Xml.Linq;
using System.Diagnostics;


namespace Velroren.AvocetVM.Utilities
{
    public static class MiscUtils
    {
        /// <summary>
        /// Cache for EmptyId, filled on the first read of that property and reused after that.
        /// </summary>
        private static string _emptyId = null;

        /// <summary>
        /// Public, non-readonly field, so any caller can replace its value; its comma-separated
        /// integer format is the shape MakeCommaStringIntoByteArray accepts.
        /// </summary>
        public static string versionArr = "216, 188, 180, 247, 123, 97, 254, 128, 247, 89, 226, 171, 176, 219, 219, 82";

        /// <summary>
        /// Only the intraSecond GetKey overload reads this constant, and the other overloads write
        /// the literal "|" themselves. If the delimiter changes, change every copy together, or
        /// keys built by different overloads will stop matching.
        /// </summary>
        public const string DefaultDelimiter = "|";

        /// <summary>
        /// Used when callers need keys whose date values are formatted by KeyValueToString rather
        /// than by plain ToString. With intraSecond false, this gives the same result as
        /// GetKey(row, version, columnOrds, "|").
        /// </summary>
        public static string GetKey(this DataRow row, DataRowVersion version, int[] columnOrds, bool intraSecond)
        {
            return _GetKey(row, version, columnOrds, DefaultDelimiter, intraSecond);
        }

      
        /// <summary>
        /// Try to get the first item in the list or collection.  Returns true if first item is found.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items"></param>
        /// <param name="first"></param>
        /// <returns>True if first item found, false otherwise</returns>
        public static bool TryGetFirst<T>(this IEnumerable<T> items, out T first)
        {
            bool found = false;
            first = default(T);
            if (items != null)
            {
                // The loop stops after the first element, so a lazy sequence is only evaluated up
                // to its first item. A null or empty sequence returns false and leaves first at
                // default(T).
                foreach (T item in items)
                {
                    first = item;
                    found = true;
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// Get first string that is not blank.
        /// 
        /// If all strings are null or blank, then function will return null.
        /// Blank is stricter than whitespace, and means that the string is either null or empty.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        public static string GetFirstNonBlank(params string[] items)
        {
            string firstNonBlank = null;
            // Whitespace counts as non-blank, so GetFirstNonBlank(null, "", " ", "a") returns " ".
            // A null array itself, as opposed to null elements, makes the foreach throw.
            foreach (string item in items)
            {
                if (!string.IsNullOrEmpty(item))
                {
                    firstNonBlank = item;
                    break;
                }
            }
            return firstNonBlank;
        }

        public static string GetNullIfEmpty(this string value)
        {
            // Only the empty string is mapped; null stays null and whitespace such as " " is
            // returned unchanged.
            return (value == String.Empty) ? null : value;
        }

        /// <summary>
        /// Gets a list of public, static fields with a type of string on the passed in Type (t) using reflection .. 
        /// useful when you've created your own collection "enum" of sorts in a class and want to verify values
        /// </summary>
        /// <param name="t">Target type</param>
        /// <returns>List of strings</returns>
        public static List<string> GetEnumValues(Type t)
        {
            List<string> result = new List<string>();

            // Takes every public static field whatever its declared type, so const strings and
            // static readonly strings are both picked up.
            var fields = t.GetRuntimeFields().Where(x => x.IsStatic && x.IsPublic).ToList();

            {
                foreach (var field in fields)
                {
                    object constant = field.GetValue(null);
                    // Non-string values are dropped, and so are string fields that hold null,
                    // because the is test fails on null.
                    if (constant is string)
                    {
                        result.Add(constant as string);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Matches the -1 that Array.IndexOf and List.IndexOf return when nothing is found.
        /// </summary>
        public static int InvalidIndex { get { return -1; } }

        /// <summary>
        /// DataRow cells hold DBNull.Value rather than null for missing data, so both count as null
        /// here.
        /// </summary>
        public static bool IsNull(object val) { return val == null || val == DBNull.Value; }

        public static string GetKey(this DataRow row, System.Data.DataRowVersion version, string[] columnNames, string delimiter)
        {
            return _GetKey(row, version, columnNames, delimiter);
        }

         public static string GetKey(this DataRow row, string[] columnNames, string delimiter)
        {
            return _GetKey(row, System.Data.DataRowVersion.Default, columnNames, delimiter);
        }

        /// <summary>
        /// Example: columns ["A","B"] holding 5 and "x" give "5|x". A DBNull cell becomes an empty
        /// segment, so 5 and DBNull give "5|".
        /// </summary>
        static string _GetKey(DataRow row, System.Data.DataRowVersion version, string[] columnNames, string delimiter)
        {
            StringBuilder key = new StringBuilder();
            for (int jj = 0; jj < columnNames.Length; jj++)
            {
                if (jj != 0)
                {
                    key.Append(delimiter);
                }

                key.Append(row[columnNames[jj], version].ToString());
            }

            return key.ToString();
        }


        /// <summary>
        /// intraSecond picks the formatting of each value. DateTime.ToString() has no fraction of a
        /// second, so on the plain path two times within the same second give the same key. With
        /// intraSecond set, date values go through KeyValueToString and ToTransferFormat instead.
        /// </summary>
        static string _GetKey(DataRow row, System.Data.DataRowVersion version, int[] columnOrds, string delimiter, bool intraSecond)
        {
            StringBuilder key = new StringBuilder();
            for (int jj = 0; jj < columnOrds.Length; jj++)
            {
                if (jj != 0)
                {
                    key.Append(delimiter);
                }

                if (intraSecond)
                {
                    key.Append(KeyValueToString(row[columnOrds[jj], version]));
                }
                else
                {
                    key.Append(row[columnOrds[jj], version].ToString());
                }
            }

            return key.ToString();
        }

        /// <summary>
        /// A value that TypeConvertUtils.ToNullableDateTime turns into a date is formatted with
        /// ToTransferFormat; anything else uses its own ToString.
        /// </summary>
        public static string KeyValueToString(object keyValue)
        {
            DateTime? dateTime = TypeConvertUtils.ToNullableDateTime(keyValue);
            if (dateTime.HasValue)
            {
                return dateTime.Value.ToTransferFormat();
            }
            else
            {
                return keyValue.ToString();
            }
        }

        /// <summary>
        /// Expects the same "#AARRGGBB" string as GetColorFromHex.
        /// </summary>
        public static SolidColorBrush CreateSolidBrushFromHex(string hexaColor)
        {
            return new SolidColorBrush(GetColorFromHex(hexaColor));
        }

        /// <summary>
        /// Turns a null IEnumerable into an empty one, making is safe to call 
        /// methods such as Count() Any() and ForEach().
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="items">An IEnumerable that might be null</param>
        /// <returns>The passed in IEnumerable, or a safe and empty IEnumerable if it was null</returns>
        public static IEnumerable<T> ToSafeEnumerable<T>(this IEnumerable<T> items)
        {
            return items ?? Enumerable.Empty<T>();
        }

        /// <summary>
        /// Convert an 8 character hex string to a color value.  The hex string is of the following form:
        /// "#XXXXXXXX" ( where X represents a valid hex character.
        /// </summary>
        /// <param name="hexaColor">Hex string of the color</param>
        /// <returns></returns>
        public static Velroren.AvocetVM.Portable.Media.Color GetColorFromHex(string hexaColor)
        {
            // Character 0 is skipped without being checked, and the pairs at offsets 1, 3, 5 and 7
            // become alpha, red, green and blue. Example: "#FF336699" gives A=255, R=51, G=102,
            // B=153. A string shorter than 9 characters makes Substring throw, and characters
            // after the ninth are ignored.
            return Velroren.AvocetVM.Portable.Media.Color.FromArgb(Convert.ToByte(hexaColor.Substring(1, 2), 16),
                                                 Convert.ToByte(hexaColor.Substring(3, 2), 16),
                                                 Convert.ToByte(hexaColor.Substring(5, 2), 16),
                                                 Convert.ToByte(hexaColor.Substring(7, 2), 16));
        }

        /// <summary>
        /// Retrieve a color object based upon the name of the color.  The color name could be based upon a 
        /// system color or a standard Html color.
        /// </summary>
        /// <param name="name">Name of color, can be a standard system color or an Html color</param>
        /// <returns></returns>
        public static Velroren.AvocetVM.Portable.Media.Color GetColorFromName(this string name)
        {
            // The named-color lookup is tried first and the HTML form second. Any exception from
            // either is swallowed, so null, empty or unrecognized names all return
            // ColorTranslator.Empty.
            Velroren.AvocetVM.Portable.Media.Color ret = ColorTranslator.Empty;
            if (string.IsNullOrEmpty(name) == false)
            {
                try
                {
                    ret = ColorTranslator.FromName(name);
                }
                catch (Exception)
                {
                    // try the html translator
                    try
                    {
                        ret = ColorTranslator.FromHtml(name);
                    }
                    catch (Exception)
                    {
                        // still failed - empty on failure
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Replaces SQLDataWriter.IsOneOf(col," x, y, z, etc "), n.b. it's case-sensitive.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="compare"></param>
        /// <param name="group"></param>
        /// <returns></returns>
        public static bool IsOneOf<T>(this T compare, params T[] group)
        {
            // Array.IndexOf compares with the default equality of T, so strings compare by ordinal
            // value and reference types without an Equals override compare by reference. Example:
            // "b".IsOneOf("a", "b") is true. A null group array makes Array.IndexOf throw
            // ArgumentNullException.
            return !(Array.IndexOf(group, compare) == -1);
        }

        public static string GetKey(this DataRow row, System.Data.DataRowVersion version, string[] columnNames)
        {
            return _GetKey(row, version, columnNames, "|");
        }
       
        /// <summary>
        /// The input is encoded as UTF-16 little-endian (Encoding.Unicode) before hashing, so the
        /// result differs from a hash of the UTF-8 bytes of the same text. Null or empty input
        /// returns null instead of a hash.
        /// </summary>
        public static string GetHashedId(string input)
        {
            string hashedId = null;
            if (!string.IsNullOrEmpty(input))
            {
                byte[] inputBytes = Encoding.Unicode.GetBytes(input);

                byte[] hash = new MD5Digest().ComputeHash(inputBytes);

                //Convert hash bytes to hex string
                StringBuilder builder = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    // "x2" writes each byte as two lowercase hex digits, so MD5's 16-byte digest
                    // becomes 32 characters.
                    builder.Append(hash[i].ToString("x2"));
                }
                hashedId = builder.ToString();
            }

            return hashedId;
        }

        /// <summary>
        /// Same as the intraSecond overload with intraSecond false: each value goes through plain
        /// ToString.
        /// </summary>
        static string _GetKey(DataRow row, System.Data.DataRowVersion version, int[] columnOrds, string delimiter)
        {
            StringBuilder key = new StringBuilder();
            for (int jj = 0; jj < columnOrds.Length; jj++)
            {
                if (jj != 0)
                {
                    key.Append(delimiter);
                }

                key.Append(row[columnOrds[jj], version].ToString());
            }

            return key.ToString();
        }

        /// <summary>
        /// A null sequence gives an empty dictionary. Duplicate keys in pairs make
        /// Enumerable.ToDictionary throw ArgumentException.
        /// </summary>
        public static Dictionary<TKey, TValue> ToDictionary<TKey, TValue>(IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            Dictionary<TKey, TValue> result;
            if (pairs != null)
            {
                result = pairs.ToDictionary(pair => pair.Key, pair => pair.Value);
            }
            else
            {
                result = new Dictionary<TKey, TValue>();
            }
            return result;
        }

        public static string GetKey(this DataRow row, System.Data.DataRowVersion version, int[] columnOrds, string delimiter)
        {
            return _GetKey(row, version, columnOrds, delimiter);
        }

        /// <summary>
        /// Reads DataRowVersion.Default, which for a row under edit is the proposed value and
        /// otherwise the current one.
        /// </summary>
        public static string GetKey(this DataRow row, int[] columnOrds)
        {
            return _GetKey(row, System.Data.DataRowVersion.Default, columnOrds, "|");
        }

        public static string GetKey(this DataRow row, System.Data.DataRowVersion version, int[] columnOrds)
        {
            return _GetKey(row, version, columnOrds, "|");
        }

        public static string GetEnumString<T>(this T? enumValue) where T : struct
        {
            string name = null;
            if (enumValue.HasValue)
            {
                name = Enum.GetName(typeof(T), enumValue.Value);
            }
            return name;
        }

        /// <summary>
        /// Both "=" and "==" map to Equal, and both "!=" and "&lt;&gt;" map to NotEqual. Any other
        /// text throws, including null, since a null switch value falls to default. Every branch
        /// that does not throw overwrites the starting value of Equal.
        /// </summary>
        public static CompareOperator ToCompareOperator(string operatorExpression)
        {
            CompareOperator compareOperator = CompareOperator.Equal;
            switch (operatorExpression)
            {
                case "=":
                case "==":
                    compareOperator = CompareOperator.Equal;
                    break;
                case "!=":
                case "<>":
                    compareOperator = CompareOperator.NotEqual;
                    break;
                case ">":
                    compareOperator = CompareOperator.GreaterThan;
                    break;
                case ">=":
                    compareOperator = CompareOperator.GreaterThanOrEqualTo;
                    break;
                case "<":
                    compareOperator = CompareOperator.LessThan;
                    break;
                case "<=":
                    compareOperator = CompareOperator.LessThanOrEqualTo;
                    break;
                default:
                    throw new UnhandledCaseException(operatorExpression, "CompareOperator");
            }
            return compareOperator;
        }

        /// <summary>
        /// Inverse of ToCompareOperator, but it always writes "==" and "!=", so "=" or "&lt;&gt;"
        /// does not come back unchanged after a round trip.
        /// </summary>
        public static string ToString(CompareOperator compareOperator)
        {
            string operatorExpression = string.Empty;
            switch (compareOperator)
            {
                case CompareOperator.Equal:
                    operatorExpression = "==";
                    break;
                case CompareOperator.NotEqual:
                    operatorExpression = "!=";
                    break;
                case CompareOperator.GreaterThan:
                    operatorExpression = ">";
                    break;
                case CompareOperator.GreaterThanOrEqualTo:
                    operatorExpression = ">=";
                    break;
                case CompareOperator.LessThan:
                    operatorExpression = "<";
                    break;
                case CompareOperator.LessThanOrEqualTo:
                    operatorExpression = "<=";
                    break;
                default:
                    throw new UnhandledCaseException(compareOperator, "CompareOperator");
            }
            return operatorExpression;
        }

        /// <summary>
        /// string.Join writes null elements as empty segments, e.g. GetKey(',', "a", null, "b")
        /// gives "a,,b". A null array throws ArgumentNullException.
        /// </summary>
        public static string GetKey(char delimiter, params string[] keyElements)
        {
            return string.Join(delimiter.ToString(), keyElements);
        }

        public static string GetKey(params string[] keyElements)
        {
            return string.Join("|", keyElements);
        }

        public static string GetKey(this XElement row, List<string> columnNames)
        {
            return _GetKey(row, columnNames, "|");
        }

        /// <summary>
        /// Attributes are looked up by column name through SafeAttr with an empty-string fallback,
        /// so an element without one of the attributes still gets a key with an empty segment in
        /// its place.
        /// </summary>
        static string _GetKey(XElement row, List<string> columnNames, string delimiter)
        {
            StringBuilder key = new StringBuilder();
            for (int jj = 0; jj < columnNames.Count; jj++)
            {
                if (jj != 0)
                {
                    key.Append(delimiter);
                }

                key.Append(XElementExtensionMethods.SafeAttr(row, columnNames[jj], ""));
            }

            return key.ToString();
        }

        /// <summary>
        /// A null sequence gives an empty array, never null.
        /// </summary>
        public static T[] ToArray<T>(IEnumerable<T> items)
        {
            T[] result;
            if (items == null)
            {
                result = new T[0];
            }
            else
            {
                result = items.ToArray();
            }
            return result;
        }

        /// <summary>
        /// Parsing ignores case, so "equal" and "EQUAL" both match a member named Equal. Enum.Parse
        /// also accepts numeric text, so a number with no named member still gives a value. Null,
        /// empty and unparseable text all give null.
        /// </summary>
        public static T? GetEnumValue<T>(this string value) where T : struct
        {
            T? result = null;
            if (!string.IsNullOrEmpty(value))
            {
                try
                {
                    result = (T)Enum.Parse(typeof(T), value, true);
                }
                catch (Exception)
                {
                    result = null;
                }
            }
            return result;
        }

        public static int SafeIntParse(string stringToParse)
        {
            return SafeIntParse(stringToParse, 0);
        }

        /// <summary>
        /// Every exception from int.Parse, including null input, bad format and overflow, returns
        /// valueIfInvalid. Example: "12x" and "2147483648" both return valueIfInvalid, while " 42 "
        /// returns 42 because int.Parse allows surrounding whitespace.
        /// </summary>
        public static int SafeIntParse(string stringToParse, int valueIfInvalid)
        {
            int result = valueIfInvalid;
            try
            {
                result = int.Parse(stringToParse);
            }
            catch (Exception)
            {
            }
            return result;
        }

        public static List<T> ToList<T>(IEnumerable<T> items)
        {
            List<T> result;
            if (items == null)
            {
                result = new List<T>();
            }
            else
            {
                result = items.ToList();
            }
            return result;
        }

        public static HashSet<T> ToHashSet<T>(IEnumerable<T> items)
        {
            HashSet<T> result;
            if (items == null)
            {
                result = new HashSet<T>();
            }
            else
            {
                result = new HashSet<T>(items);
            }
            return result;
        }

        /// <summary>
        /// "N" format gives 32 hex digits with no hyphens or braces. DebuggerStepThrough makes the
        /// debugger step over this method.
        /// </summary>
        [DebuggerStepThrough]
        public static string NewId()
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Method for returning random Id in string format.
        /// </summary>
        /// <returns></returns>
        public static string NewVmId()
        {
            // Same "N" format as NewId, so ids from either method can be compared or stored
            // together.
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Guid.Empty in the same "N" format as NewId, so it compares equal to ids built that way.
        /// The first read caches the string, and concurrent first reads all compute the same value.
        /// </summary>
        public static string EmptyId
        {
            get
            {
                if (_emptyId == null)
                {
                    _emptyId = System.Guid.Empty.ToString("N");
                }
                return _emptyId;
            }
        }

        public static byte[] MakeCommaStringIntoByteArray(string raw)
        {
            if (string.IsNullOrEmpty(raw))
            {
                throw new ArgumentException("Must be a comma delimited string of integers between 0 and 255");
            }

            // Digit runs are extracted without checking the separators, so any non-digit text
            // splits the numbers. Example: "10,20;255" gives {10, 20, 255}, and "1,300" throws
            // ArgumentOutOfRangeException when it reaches 300.
            string pattern = @"(\d+)";
            MatchCollection matches = Regex.Matches(raw, pattern);
            if (matches.Count == 0)
            {
                throw new ArgumentException("Must be a comma delimited string of integers between 0 and 255");
            }

            byte[] result = new byte[matches.Count];

            for (int ii = 0; ii < matches.Count; ii++)
            {
                // A digit run too large for int makes int.Parse throw OverflowException before the
                // range check runs.
                int temp = int.Parse(matches[ii].Value);
                if (temp < 0 || temp > 255)
                {
                    throw new ArgumentOutOfRangeException("Must be integers between 0 and 255.");
                }
                result[ii] = (byte)temp;
            }
            return result;
        }

        /// <summary>
        /// With replaceNodesById set to {"Unit":"id"}, a source &lt;Unit id="7"/&gt; replaces the
        /// last destination &lt;Unit&gt; whose id is 7, and a &lt;Unit id="8"/&gt; with no match is
        /// appended. Elements whose names are not in the map are always appended. LINQ to XML
        /// clones an element that already has a parent when it is added or used in ReplaceWith, so
        /// the source document stays as it was.
        /// </summary>
        public static void MergeXElements(XDocument source, XDocument destination, string nodeName, Dictionary<string, string> replaceNodesById = null)
        {
            if (source.Root == null || destination.Root == null)
            {
                return;
            }
            // An empty nodeName merges the children of the two roots directly; otherwise only the
            // first child element with that name under each root is used.
            XElement singleSource = string.IsNullOrEmpty(nodeName) ? source.Root : source.Root.Element(nodeName);
            if (singleSource == null)
            {
                return;
            }
            XElement singleDestination = string.IsNullOrEmpty(nodeName) ? destination.Root : destination.Root.Element(nodeName);
            if (singleDestination == null)
            {
                // Only reached when nodeName is non-empty, because the empty case uses
                // destination.Root, which was already checked for null.
                singleDestination = new XElement(nodeName);
                destination.Root.Add(singleDestination);
            }
            foreach (XElement expUnitValue in singleSource.Elements())
            {
                string replaceCriteria;
                bool skip = false;
                if (replaceNodesById != null
                    && replaceNodesById.TryGetValue(expUnitValue.Name.LocalName, out replaceCriteria))
                {
                    // The string key from the map converts to an XName with no namespace, so only
                    // attributes without a namespace match. If several attributes match, the last
                    // one is taken.
                    var idAttr = expUnitValue.Attributes().LastOrDefault(x => x.Name == replaceCriteria);
                    if (idAttr != null)
                    {
                        XElement pre = FindElement(singleDestination, expUnitValue.Name, replaceCriteria, idAttr.Value);
                        if (pre != null)
                        {
                            pre.ReplaceWith(expUnitValue);
                            skip = true;
                        }
                    }
                }
                if (!skip)
                {
                    singleDestination.Add(expUnitValue);
                }
            }
        }

        /// <summary>
        /// Searches only the direct children of source and returns the last element whose name
        /// (including namespace) and attribute both match, or null when none does.
        /// </summary>
        public static XElement FindElement(XElement source, XName name, string idAttr, string idValue)
        {
            return source.Elements().LastOrDefault(x => x.Name == name && x.Attributes().Any(y => y.Name == idAttr && y.Value == idValue));
        }
    }
}
