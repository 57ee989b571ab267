/*
 * Evaluates a call to a built-in function and defines the exception raised when such a call has
 * too few arguments. InnerGetRelevant matches Name against a fixed set of names and hands the
 * context to one helper; an unmatched name yields the empty array, and Prefix plays no part in
 * that match. Most helpers evaluate each argument node against the same context, keep only its
 * first result, and yield a single text, number or boolean abstractor. Because the helpers are
 * iterators, argument-count checks, argument evaluation and the stop exception happen only when
 * the caller enumerates the result, not when InnerGetRelevant returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class FunctionNode : XPathNode
	{
		public string Prefix { get; set; }
		public string Name { get; set; }
		public IList<XPathNode> Args { get; set; }

		public FunctionNode(string prefix, string name, IList<XPathNode> args)
		{
			Prefix = prefix;
			Name = name;
			Args = args;
		}

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant(XObjectAbstractor context)
		{
			IEnumerable<XObjectAbstractor> result= null;
			if (Name == "count")
			{
				result = CountFunction(context);
			}
			else if (Name == "local-name")
			{
				result = NameFunction(context);
			}
			else if (Name == "element-position")
			{
				result = PositionFunction(context);
			}
			else if (Name == "concat")
			{
				result = ConcatFunction(context);
			}
			else if (Name == "contains")
			{
				result = ContainsFunction(context);
			}
			else if (Name == "normalize-space")
			{
				result = TrimFunction(context);
			}
			else if (Name == "starts-with")
			{
				result = StartsWithFunction(context);
			}
			else if (Name == "string")
			{
				result = StringFunction(context);
			}
			else if (Name == "string-length")
			{
				result = StringLengthFunction(context);
			}
			else if (Name == "substring")
			{
				result = SubstringFunction(context);
			}
			else if (Name == "boolean")
			{
				result = BooleanFunction(context);
			}
			else if (Name == "true")
			{
				result = TrueFunction(context);
			}
			else if (Name == "false")
			{
				result = FalseFunction(context);
			}
			else if (Name == "not")
			{
				result = NotFunction(context);
			}
			else if (Name == "number")
			{
				result = NumberFunction(context);
			}
			else if (Name == "se-upper")
			{
				result = UpperFunction(context);
			}
			else if (Name == "se-lower")
			{
				result = LowerFunction(context);
			}
			else if (Name == "se-stopif")
			{
				result = StopIfFunction(context);
			}
			else if (Name == "se-stringindexof")
			{
				result = StringIndexOfFunction(context);
			}
			else if (Name == "se-contextchange")
			{
				result = ContextChangeFunction(context);
			}
			else if (Name == "se-regex")
			{
				result = RegexFunction(context);
			}
            
            else if (Name == "se-version")
            {
                result = VersionFunction(context);
            }
            
            else
			{
				result = EmptyAbstractorArray;
			}
			return result;
		}

        /// <summary>
        /// Ignores arguments and context and always yields the number 1.
        /// </summary>
        IEnumerable<XObjectAbstractor> VersionFunction(XObjectAbstractor context)
        {
            yield return new XNumberAbstractor(1);
        }

		/// <summary>
		/// The second argument's text is used as a .NET regular expression, and its first match in
		/// the first argument's text is yielded. For example, "abc123" with "[0-9]+" gives "123".
		/// No match, or a missing argument, gives an empty string; a pattern that cannot be parsed
		/// throws from the Regex constructor.
		/// </summary>
		IEnumerable<XObjectAbstractor> RegexFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(context).FirstOrDefault();
			string v = "";
			if (arg1 != null && arg2 != null)
			{
				var regex = new Regex(arg2.Value.ToString());
				v = regex.Match(arg1.Value.ToString()).Value;
			}
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// The second argument is evaluated with the first argument's first result as its context,
		/// not the caller's context. Only its first result is yielded, and that item is null when
		/// the second argument produces nothing.
		/// </summary>
		IEnumerable<XObjectAbstractor> ContextChangeFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(arg1).FirstOrDefault();
			yield return arg2;
		}

		/// <summary>
		/// Yields the zero-based position of the second text inside the first; for example,
		/// "banana" and "na" give 2. It yields -1 when the text is not found or either argument is
		/// missing.
		/// </summary>
		IEnumerable<XObjectAbstractor> StringIndexOfFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(context).FirstOrDefault();
			int v = -1;
			if (arg1 != null && arg2 != null)
			{
				v = arg1.Value.ToString().IndexOf(arg2.Value.ToString());
			}
			yield return new XNumberAbstractor(v);
		}

		/// <summary>
		/// Throws SoftStopException when the first argument converts to true. If the argument is
		/// false or produces nothing, it yields true so evaluation carries on.
		/// </summary>
		IEnumerable<XObjectAbstractor> StopIfFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			bool v = false;
			if (arg1 != null)
				v = arg1.ToBool();
			if (v == true)
			{
				throw new SoftStopException();
			}
			yield return XBooleanAbstractor.True;
		}

		/// <summary>
		/// Uses current-culture ToLower; a missing argument yields an empty string.
		/// </summary>
		IEnumerable<XObjectAbstractor> LowerFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			string v = "";
			if (arg1 != null)
				v = arg1.Value.ToString().ToLower();
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Same as the lowercase helper, but with current-culture ToUpper.
		/// </summary>
		private IEnumerable<XObjectAbstractor> UpperFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			string v = "";
			if (arg1 != null)
				v = arg1.Value.ToString().ToUpper();
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Parses with invariant culture and float style, so "2.5" gives 2.5. Unparsable text or a
		/// missing argument gives 0, because TryParse leaves v at 0 on failure.
		/// </summary>
		IEnumerable<XObjectAbstractor> NumberFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			double v = 0.0;
			if (arg1 != null)
				Double.TryParse(arg1.Value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out v);
			yield return new XNumberAbstractor(v);
		}

		/// <summary>
		/// A missing argument counts as false, so not() of an empty result yields true.
		/// </summary>
		IEnumerable<XObjectAbstractor> NotFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			bool v = false;
			if (arg1 != null)
				v = arg1.ToBool();
			yield return XBooleanAbstractor.FromBool(!v);
		}

		IEnumerable<XObjectAbstractor> FalseFunction(XObjectAbstractor context)
		{
			yield return XBooleanAbstractor.False;
		}

		IEnumerable<XObjectAbstractor> TrueFunction(XObjectAbstractor context)
		{
			yield return XBooleanAbstractor.True;
		}

		IEnumerable<XObjectAbstractor> BooleanFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			bool v = false;
			if (arg1 != null)
				v = arg1.ToBool();
			yield return XBooleanAbstractor.FromBool(v);
		}

		/// <summary>
		/// Needs at least two arguments, and the second must be a number abstractor; otherwise the
		/// result is an empty string. With no third argument, it returns the rest of the string
		/// from the start index. A third argument that is not a number also leaves the result
		/// empty.
		/// </summary>
		IEnumerable<XObjectAbstractor> SubstringFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(context).FirstOrDefault();
			var arg3 = Args.Count > 2 ? Args[2].GetRelevant(context).FirstOrDefault() : null;
			string v = "";
			if (arg1 != null && arg2 != null && arg2 is XNumberAbstractor)
			{
				// The start is a zero-based index truncated to int and clamped to the range 0 to
				// length - 1. For "hello", start 9 becomes 4 ("o") and start -2 becomes 0. For an
				// empty string, length - 1 is -1, and the next line lifts it back to 0.
				int index = (int)((XNumberAbstractor)arg2).Number;
				if (index >= arg1.Value.ToString().Length) index = arg1.Value.ToString().Length - 1;
				if (index < 0) index = 0;
				if (arg3 == null)
				{
					v = arg1.Value.ToString().Substring(index);
				}
				else if (arg3 is XNumberAbstractor)
				{
					// The length is cut so the slice stops at the string's end and is never
					// negative. For example, "hello" from index 1 with length 10 gives len 4,
					// which yields "ello".
					int len = (int)((XNumberAbstractor)arg3).Number;
					if (index + len > arg1.Value.ToString().Length) len = arg1.Value.ToString().Length - index;
					if (len < 0) len = 0;
					v = arg1.Value.ToString().Substring(index, len);
				}
			}
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Counts UTF-16 chars of the first argument's text; a missing argument gives 0.
		/// </summary>
		IEnumerable<XObjectAbstractor> StringLengthFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			int v = 0;
			if (arg1 != null)
				v = arg1.Value.ToString().Length;
			yield return new XNumberAbstractor(v);
		}

		IEnumerable<XObjectAbstractor> StringFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			string v = "";
			if (arg1 != null)
				v = arg1.Value.ToString();
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Yields false unless both texts are present and the first begins with the second.
		/// </summary>
		IEnumerable<XObjectAbstractor> StartsWithFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(context).FirstOrDefault();
			bool v = false;
			if (arg1 != null && arg2 != null)
				v = arg1.Value.ToString().StartsWith(arg2.Value.ToString());
			yield return XBooleanAbstractor.FromBool(v);
		}

		/// <summary>
		/// Trims only leading and trailing white space; inner runs are kept, so " a  b " gives "a
		/// b".
		/// </summary>
		IEnumerable<XObjectAbstractor> TrimFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			string v = "";
			if (arg1 != null)
				v = arg1.Value.ToString().Trim();
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Does an ordinal substring test of the first text for the second, yielding false if
		/// either argument is missing.
		/// </summary>
		IEnumerable<XObjectAbstractor> ContainsFunction(XObjectAbstractor context)
		{
			ValidateArgCount(2);
			var arg1 = Args[0].GetRelevant(context).FirstOrDefault();
			var arg2 = Args[1].GetRelevant(context).FirstOrDefault();
			bool v = false;
			if (arg1 != null && arg2 != null)
				v = arg1.Value.ToString().Contains(arg2.Value.ToString());
			yield return XBooleanAbstractor.FromBool(v);
		}

		/// <summary>
		/// Accepts any number of arguments, including none, and appends only the first result of
		/// each. An argument that produces nothing adds nothing, so "a", an empty set and "b" give
		/// "ab".
		/// </summary>
		IEnumerable<XObjectAbstractor> ConcatFunction(XObjectAbstractor context)
		{
			StringBuilder sb = new StringBuilder();
			foreach (var node in Args)
			{
				var v = node.GetRelevant(context).FirstOrDefault();
				if (v != null)
					sb.Append(v.Value);
			}
			yield return new XTextAbstractor(sb.ToString());
		}

		/// <summary>
		/// Yields the one-based index of the context element among its parent's child elements; for
		/// example, the third child gives 3. An element with no parent gives 1, and a context that
		/// is not a container gives -1.
		/// </summary>
		IEnumerable<XObjectAbstractor> PositionFunction(XObjectAbstractor context)
		{
			int pos;
			if (context is XContainerAbstractor)
			{
				var elem = ((XContainerAbstractor)context).Container;
				if (elem.Parent != null)
				{
					var siblings = new List<XContainer>(elem.Parent.Elements());
					pos = siblings.IndexOf(elem) + 1;
				}
				else
					pos = 1;
			}
			else
				pos = -1;
			yield return new XNumberAbstractor(pos);
		}

		/// <summary>
		/// With no argument, this reads the name of the context itself through GetArgRelevant's
		/// fallback. It yields an empty string when nothing is found.
		/// </summary>
		IEnumerable<XObjectAbstractor> NameFunction(XObjectAbstractor context)
		{
			var arg1 = GetArgRelevant(0, context).FirstOrDefault();
			string v = "";
			if (arg1 != null)
				v = arg1.Name;
			yield return new XTextAbstractor(v);
		}

		/// <summary>
		/// Counts every result of the first argument rather than just the first, so a step that
		/// matches five elements yields 5.
		/// </summary>
		IEnumerable<XObjectAbstractor> CountFunction(XObjectAbstractor context)
		{
			ValidateArgCount(1);
			var arg1 = Args[0].GetRelevant(context).Count();
			yield return new XNumberAbstractor(arg1);
		}

		/// <summary>
		/// Checks only a lower bound; extra arguments are allowed and are ignored by helpers that
		/// read fewer.
		/// </summary>
		private void ValidateArgCount(int p)
		{
			if (Args.Count < p)
				throw new InvalidFunctionParametersException();
		}

		/// <summary>
		/// Returns def when index i is past the end of Args.
		/// </summary>
		IEnumerable<XObjectAbstractor> GetArgRelevant(int i, XObjectAbstractor context, IEnumerable<XObjectAbstractor> def)
		{
			var result = def;
			if (i < Args.Count)
				result = Args[i].GetRelevant(context);
			return result;
		}

		/// <summary>
		/// When index i is past the end of Args, this falls back to a one-item sequence holding the
		/// context, so calls without arguments act on the current node.
		/// </summary>
		IEnumerable<XObjectAbstractor> GetArgRelevant(int i, XObjectAbstractor context)
		{
			IEnumerable<XObjectAbstractor> result = null;
			if (i < Args.Count)
				result = Args[i].GetRelevant(context);
			else
				result = new XObjectAbstractor[] { context };
			return result;
		}
	}

	/// <summary>
	/// Thrown by ValidateArgCount when a call supplies fewer arguments than its helper needs.
	/// </summary>
	public class InvalidFunctionParametersException : Exception
	{
		public InvalidFunctionParametersException()
		{
		}
	}
}
