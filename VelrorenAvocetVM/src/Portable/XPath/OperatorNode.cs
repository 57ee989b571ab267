/*
 * Evaluates an XPath operator node. InnerGetRelevant asks the Left and Right child nodes for their
 * results against the same context, then dispatches on Operator to one Op method, which turns the
 * two result sequences into a new one. Arithmetic goes through NumericOperationHelper and yields
 * one number. Comparisons go through CrossCoerceOperation and yield one boolean. Except for Union,
 * each operator reads at most one item per operand: the first number for arithmetic, and the first
 * item for comparisons and logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using XPathParser = CodePlex.XPathParser;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class OperatorNode : XPathNode
	{
		/// <summary>
		/// Either operand may be null; InnerGetRelevant then passes null in its place, and Dump
		/// prints (null).
		/// </summary>
		public XPathNode Left { get; set; }
		public XPathNode Right { get; set; }

		public XPathParser.XPathOperator Operator { get; set; }

		/// <summary>
		/// Prints the operator, then each operand subtree two levels deeper than this node.
		/// </summary>
		public override void Dump (int indent)
		{
			base.Dump (indent);
			DumpString (indent + 1, "Operator: {0}", Operator);
			DumpString (indent + 1, "Left:");
			if (null == Left)
			{
				DumpString (indent + 2, "(null)");
			} else
			{
				Left.Dump (indent+2);
			}
			DumpString (indent + 1, "Right:");
			if (null == Right)
			{
				DumpString (indent + 2, "(null)");
			} else
			{
				Right.Dump (indent+2);
			}

		}

		protected override IEnumerable<XObjectAbstractor> InnerGetRelevant (XObjectAbstractor context)
		{
			// Both operands are requested before dispatch, with the same context, whatever the
			// operator.
			IEnumerable<XObjectAbstractor> left = null == Left ? null : Left.GetRelevant(context);
			IEnumerable<XObjectAbstractor> right = null == Right ? null : Right.GetRelevant(context);

			switch (Operator)
			{
				case XPathParser.XPathOperator.Or:return OpOr(context, left, right);
				case XPathParser.XPathOperator.And:return OpAnd(context, left, right);
				case XPathParser.XPathOperator.Eq:return OpEq(context, left, right);
				case XPathParser.XPathOperator.Ne:return OpNe(context, left, right);
				case XPathParser.XPathOperator.Lt:return OpLt(context, left, right);
				case XPathParser.XPathOperator.Le:return OpLe(context, left, right);
				case XPathParser.XPathOperator.Gt:return OpGt(context, left, right);
				case XPathParser.XPathOperator.Ge:return OpGe(context, left, right);
				case XPathParser.XPathOperator.Plus:return OpPlus(context, left, right);
				case XPathParser.XPathOperator.Minus:return OpMinus(context, left, right);
				case XPathParser.XPathOperator.Multiply:return OpMultiply(context, left, right);
				case XPathParser.XPathOperator.Divide:return OpDivide(context, left, right);
				case XPathParser.XPathOperator.Modulo:return OpModulo(context, left, right);
				case XPathParser.XPathOperator.UnaryMinus:return OpUnaryMinus(context, left, right);
				case XPathParser.XPathOperator.Union:return OpUnion(context, left, right);
				// Unknown and any unlisted operator make the node produce null rather than an
				// empty sequence.
				case XPathParser.XPathOperator.Unknown:
				default:
					break;
			}
			return null;
		}

		#region Operator implementation
		/// <summary>
		/// Concatenates the left results and then the right results, keeping duplicates; a null
		/// operand contributes nothing.
		/// </summary>
		private IEnumerable<XObjectAbstractor> OpUnion (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			if (null != left)
			{
				foreach(XObjectAbstractor re in left)
				{
					yield return re;
				}
			}
			if (null != right)
			{
				foreach(XObjectAbstractor re in right)
				{
					yield return re;
				}
			}

		}

		/// <summary>
		/// Negates the first number among the left results, so 3 gives -3. Right is ignored. A left
		/// sequence holding no number throws InvalidXPathTypeException.
		/// </summary>
		private IEnumerable<XObjectAbstractor> OpUnaryMinus (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XNumberAbstractor l = left.OfType<XNumberAbstractor> ().FirstOrDefault ();
			if (null != l)
			{
				yield return new XNumberAbstractor(l.Number * -1);
			} else
				throw new InvalidXPathTypeException ();
		}

		private IEnumerable<XObjectAbstractor> OpModulo (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			// Both operands are truncated to int first, so 7.9 mod 3 computes 7 % 3 = 1 and -7 mod
			// 3 gives -1. A right operand strictly between -1 and 1 truncates to 0, and the
			// integer remainder then throws DivideByZeroException.
			XObjectAbstractor ret = NumericOperationHelper (left, right, (x, y) => (int)(x) % (int)(y));
			yield return ret;
		}

		private IEnumerable<XObjectAbstractor> OpDivide (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			// Uses double division, so dividing by 0 gives infinity or NaN instead of throwing; 1
			// div 0 is positive infinity.
			XObjectAbstractor ret = NumericOperationHelper (left, right, (x, y) => x/y);
			yield return ret;
		}

		// Extract numeric type, do operation, return in numeric type
		static XObjectAbstractor NumericOperationHelper (IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right, System.Func<double,double,double> op)
		{
			// Each side uses its first item that is already a number and skips any items before
			// it. Text is not parsed here, so an operand that only yields text '5' makes the
			// operation throw InvalidXPathTypeException.
			XNumberAbstractor l = left.OfType<XNumberAbstractor> ().FirstOrDefault ();
			XNumberAbstractor r = right.OfType<XNumberAbstractor> ().FirstOrDefault ();
			if (null != l && null != r)
			{
				return new XNumberAbstractor(op (l.Number , r.Number));
			} else
				throw new InvalidXPathTypeException ();
		}

		private IEnumerable<XObjectAbstractor> OpMultiply (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XObjectAbstractor ret = NumericOperationHelper (left, right, (x, y) => x * y);
			yield return ret;
		}

		private IEnumerable<XObjectAbstractor> OpMinus (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XObjectAbstractor ret = NumericOperationHelper (left, right, (x, y) => x - y);
			yield return ret;
		}

		private IEnumerable<XObjectAbstractor> OpPlus (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XObjectAbstractor ret = NumericOperationHelper (left, right, (x, y) => x + y);
			yield return ret;
		}

		/// <summary>
		/// Compares the values from GetValue. Text compares with the current culture's string
		/// ordering, not numerically, so '10' sorts before '9'.
		/// </summary>
		private static int CompareXObject (XObject obj1, XObject obj2)
		{
			IComparable value1 = GetValue (obj1);
			IComparable value2 = GetValue (obj2);
			return value1.CompareTo (value2);
		}

		/// <summary>
		/// Returns the object itself if it implements IComparable. Otherwise it returns the string
		/// value of an attribute, a text node, or an element (its concatenated descendant text).
		/// Any other kind yields null.
		/// </summary>
		private static IComparable GetValue (XObject obj1)
		{
			IComparable value1 = null;
			if (obj1 is IComparable)
			{
				value1 = obj1 as IComparable;
			} else if (obj1 is XAttribute)
			{
				value1 = (obj1 as XAttribute).Value;
			} else if (obj1 is XText)
			{
				value1 = (obj1 as XText).Value;
			} else if (obj1 is XElement)
			{
				value1 = (obj1 as XElement).Value;
			}
			return value1;
		}

		private IEnumerable<XObjectAbstractor> OpGe (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x , y) => x >= y, (x, y) => CompareXObject (x,y) >= 0);
		}

		/// <summary>
		/// Only the first item of each side is compared, and an empty side becomes the shared
		/// False. If either side is a number, both go through XNumberAbstractor.FromAbstractor, and
		/// numOp runs when both convert; otherwise strOp compares the underlying XObjects. Example:
		/// 5 against an empty side becomes 5 against False. The text 'False' does not parse, so
		/// strOp compares '5' with 'False' as strings.
		/// </summary>
		private IEnumerable<XObjectAbstractor> CrossCoerceOperation (IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right, System.Func<double,double,bool> numOp, System.Func<XObject, XObject, bool> strOp)
		{
			XObjectAbstractor l = left.FirstOrDefault ();
			XObjectAbstractor r = right.FirstOrDefault ();
			if (null == l)
				l = XBooleanAbstractor.False;
			if (null == r)
				r = XBooleanAbstractor.False;


			bool numericOperation = false;
			bool retValue = false;
			if (l is XNumberAbstractor || r is XNumberAbstractor)
			{
				XNumberAbstractor numl = XNumberAbstractor.FromAbstractor (l);
				XNumberAbstractor numr = XNumberAbstractor.FromAbstractor (r);

				if (null != numl && null != numr)
				{
					retValue = numOp (numl.Number, numr.Number);
					numericOperation = true;
				}
			}
			if (!numericOperation)
			{
				retValue = strOp (l.Value, r.Value);

			}
			;
			yield return retValue ? XBooleanAbstractor.True : XBooleanAbstractor.False;
		}

		private IEnumerable<XObjectAbstractor> OpGt (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x, y) => x > y, (x,y) => CompareXObject (x,y) > 0);
		}
		private IEnumerable<XObjectAbstractor> OpLe (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x , y) => x <= y, (x, y) => CompareXObject (x,y) <= 0);
		}

		private IEnumerable<XObjectAbstractor> OpLt (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x , y) => x < y, (x, y) => CompareXObject (x,y) < 0);
		}

		private IEnumerable<XObjectAbstractor> OpNe (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x , y) => x != y, (x, y) => CompareXObject (x,y) != 0);
		}

		private IEnumerable<XObjectAbstractor> OpEq (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			return CrossCoerceOperation (left, right, (x , y) => x == y, (x, y) => CompareXObject (x,y) == 0);
		}

		/// <summary>
		/// Yields True only when both first items are truthy. When the left side is empty, the
		/// right side is never read. When either side is empty or false, nothing is yielded, which
		/// PredicateNode treats as false.
		/// </summary>
		private IEnumerable<XObjectAbstractor> OpAnd (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XObjectAbstractor l = left.FirstOrDefault ();
			if (null == l)
				yield break;//only one value from left operation

			XObjectAbstractor r = right.FirstOrDefault ();
			if (null == r)
				yield break;//only one value from right operation

			if (l.ToBool () && r.ToBool ())
				yield return XBooleanAbstractor.True;
		}

		/// <summary>
		/// Yields True once for each side whose first item is truthy, so two true sides give two
		/// True items and no true side gives nothing. The right side is read even when the left is
		/// true.
		/// </summary>
		private IEnumerable<XObjectAbstractor> OpOr (XObjectAbstractor context, IEnumerable<XObjectAbstractor> left, IEnumerable<XObjectAbstractor> right)
		{
			XObjectAbstractor l = left.FirstOrDefault ();
			if (null != l && l.ToBool ())//only one value from left operation
			{
				yield return XBooleanAbstractor.True;

			}
			XObjectAbstractor r = right.FirstOrDefault ();
			if (null != r && r.ToBool ())//only one value from right operation
			{
				yield return XBooleanAbstractor.True;

			}
		}
		#endregion Operator implementation
	}
}
