/*
 * Base for every value the XPath evaluator handles, whether a node, a number, a boolean or text.
 * Each exposes a Name and an XObject Value, and the traversal methods yield nothing unless a
 * subclass overrides them. The -OrSelf variants yield this first, then whatever the overridden
 * GetAncestors or GetDescendants yields.
 */
using System.Collections.Generic;
using System.Xml.Linq;


namespace Velroren.AvocetVM.Portable.XPath
{
	public abstract class XObjectAbstractor
	{
		public abstract string Name {get;}
		public abstract XObject Value {get;}

		#region Traversal

		public virtual IEnumerable<XObjectAbstractor> GetAncestors()
		{
			yield break;
		}

		/// <summary>
		/// Any value whose type does not override this, such as a node or text, counts as true.
		/// </summary>
		public virtual bool ToBool ()
		{
			return true;
		}

		public virtual IEnumerable<XObjectAbstractor> GetAncestorsOrSelf()
		{
			yield return this;
			foreach(var a in GetAncestors())
			{
				yield return a;
			}
		}

		public virtual IEnumerable<XObjectAbstractor> GetAttributes()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetChildren()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetDescendants()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetDescendantsOrSelf()
		{
			yield return this;
			foreach(var d in GetDescendants())
			{
				yield return d;
			}
		}
		public virtual IEnumerable<XObjectAbstractor> GetNext()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetNextSibling()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetParent()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetPreviousSibling()
		{
			yield break;
		}
		public virtual IEnumerable<XObjectAbstractor> GetSelf()
		{
			yield return this;
		}
		public virtual IEnumerable<XObjectAbstractor> GetRoot()
		{
			yield break;
		}

		#endregion Traversal

		#region Object functions
		public override bool Equals (object obj)
		{
			bool ret= false;
			if(obj == this)
			{
				ret= true;
			}
			else if (obj is XObjectAbstractor)
			{
				// Delegates to the typed overload, which subclasses override; the base version
				// treats distinct objects as unequal.
				ret = this.Equals ((XObjectAbstractor)obj);
			}
			return ret;
		}

		public virtual bool Equals (XObjectAbstractor other)
		{
			return false;
		}

		public override int GetHashCode ()
		{
			// Throws on every call, so these objects cannot be keys in a Dictionary or HashSet.
			throw new System.InvalidOperationException ();
		}
		#endregion Object functions

	}
}
