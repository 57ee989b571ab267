/*
 * Adds XPath selection and evaluation to LINQ to XML nodes. The expression is parsed into an
 * XPathNode tree with XPathBuilder, and the root is asked for the objects relevant to the starting
 * container. Both public entry points are lazy: parsing and the tree walk happen only when the
 * returned sequence is first enumerated. A SoftStopException thrown during that walk just ends the
 * sequence. XPathNode wraps each subclass's InnerGetRelevant with depth tracking and logging.
 * XTextAbstractor wraps text so it can be compared with text or numbers and tested for truth.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using CodePlex.XPathParser;

using System.Collections;

namespace Velroren.AvocetVM.Portable.XPath
{
    public static class XPathExtensions
    {
        public const double XPathVersion = 1.0;

        /// <summary>
        /// Only XContainer inputs such as documents and elements are searched; any other node gives
        /// an empty sequence, and non-element results like text are skipped.
        /// </summary>
        public static IEnumerable<XElement> XPathSelectElements(this XNode el, string xpath)
        {
            XContainer e = el as XContainer;

            if (e != null)
            {
                XPathParser<XPathNode> parser = new XPathParser<XPathNode>();
                XPathBuilder builder = new XPathBuilder();

                IEnumerable<XObjectAbstractor> list = parser.Parse(xpath, builder).GetRelevant(new XContainerAbstractor(e));

                // The enumerator is driven by hand because C# forbids yield return inside a try
                // block that has a catch clause, so only MoveNext can sit in the guarded block.
                var enumerator = list.GetEnumerator();

                bool go = true;

                while (go)
                {
                    // A SoftStopException raised while enumerating ends the sequence early.
                    try
                    {
                        if (!enumerator.MoveNext())
                            yield break;
                    }
                    catch (SoftStopException)
                    {
                        yield break;
                    }

                    if (enumerator.Current.Value is XElement)
                        yield return enumerator.Current.Value as XElement;
                }
            }
        }

        /// <summary>
        /// Returns the first matching element or null; because the sequence is lazy, enumeration
        /// stops after that first match.
        /// </summary>
        public static XElement XPathSelectElement(this XNode node, string expression)
        {
            return node.XPathSelectElements(expression).FirstOrDefault();
        }

        public static IEnumerable<XObjectAbstractor> GetNamed(this IEnumerable<XObjectAbstractor> list, string name, StringComparison comparison)
        {
            // A null or empty name acts as a wildcard, returning the input sequence unfiltered.
            if (String.IsNullOrEmpty(name))
                return list;
            else
                return GetNamedCore(list, name, comparison);
        }

        static private IEnumerable<XObjectAbstractor> GetNamedCore(IEnumerable<XObjectAbstractor> list, string name, StringComparison comparison)
        {
            foreach(var x in list)
                if(name.Equals(x.Name, comparison))
                    yield return x;
        }


        /// <summary>
        /// The default match is ordinal and case-insensitive, so "Item" matches a node named
        /// "item".
        /// </summary>
        public static IEnumerable<XObjectAbstractor> GetNamed(this IEnumerable<XObjectAbstractor> list, string name)
            {
            return list.GetNamed(name, StringComparison.OrdinalIgnoreCase);
                }

        /// <summary>
        /// Returns a lazy sequence of raw Value objects rather than null; unlike
        /// XPathSelectElements, results of every type are passed through.
        /// </summary>
        public static object XPathEvaluate(this XNode el, string xpath)
            {
            return el.XPathEvaluateInternal(xpath);
        }

        static private IEnumerable XPathEvaluateInternal(this XNode el, string xpath)
        {
            XContainer e = el as XContainer;

            if (e != null)
            {
                XPathParser<XPathNode> parser = new XPathParser<XPathNode>();
                XPathBuilder builder = new XPathBuilder();

                IEnumerable<XObjectAbstractor> list = parser.Parse(xpath, builder).GetRelevant(new XContainerAbstractor(e));

                var enumerator = list.GetEnumerator();

                bool go = true;

                while (go)
                {
                    // A SoftStopException raised while enumerating ends the sequence early.
                    try
                    {
                        if (!enumerator.MoveNext())
                            yield break;
                    }
                    catch (SoftStopException)
                    {
                        yield break;
                    }

                    yield return enumerator.Current.Value;
                }
            }
        }
    }

    public class XPathNode
        {
        public static readonly XObjectAbstractor[] EmptyAbstractorArray = new XObjectAbstractor[0];

        public JoinedNode Parent { get; set;}

        /// <summary>
        /// Depth stays raised only while InnerGetRelevant is being called; when an override is an
        /// iterator, its body runs later as the caller enumerates, after Depth has already been
        /// lowered.
        /// </summary>
        public IEnumerable<XObjectAbstractor> GetRelevant(XObjectAbstractor context)
            {
            Builder.StartNodeExecution();
            try
            {
                Builder.Log("Getting relevant for context '{0}' of type {1}", (context == null ? "[null]" : context.Name), this);
                return InnerGetRelevant(context);
            }
            finally
            {
                Builder.EndNodeExecution();
            }
            }
        /// <summary>
        /// The base node yields nothing; subclasses override this to produce their matches.
        /// </summary>
        virtual protected IEnumerable<XObjectAbstractor> InnerGetRelevant(XObjectAbstractor context)
            {
            yield break;
            }

        public XPathBuilder Builder { get; set; }

        public virtual void Dump(int indent)
            {
            DumpString(indent, "Node Type:{0}", GetType().Name);
            }
        protected void DumpString(int indent, string format, params object[] o)
            {
            }
    }

    public class XTextAbstractor : XObjectAbstractor
    {
        /// <summary>
        /// One shared instance with empty text, reused wherever an empty string value is needed.
        /// </summary>
        public static readonly XTextAbstractor EmptyString = new XTextAbstractor("");

        public XTextAbstractor(string s) {
            String = new XText(s);
        }

        public XTextAbstractor(XText s) {
            String = s;
        }

        public XText String { get; set; }

        /// <summary>
        /// Text has no name, so GetNamed with any non-empty name never matches a text abstractor.
        /// </summary>
        public override string Name
        {
            get { return "";}
        }

        public override XObject Value {
            get { return String; }
        }

        /// <summary>
        /// Only text and number abstractors can be equal to text; any other abstractor type leaves
        /// ret false.
        /// </summary>
        public override bool Equals(XObjectAbstractor other)
        {
            bool ret = false;

            if (other is XTextAbstractor)
            {
                XTextAbstractor txt = (XTextAbstractor)other;
                // This compares the contents of the XText values, so two separate XText
                // objects holding the same characters are equal.
                ret = txt.String == this.String || (txt.String != null && this.String != null && txt.String.Value == this.String.Value);
            }
            else if (other is XNumberAbstractor)
            {
                XNumberAbstractor num = (XNumberAbstractor)other;
                // A number is compared by wrapping its ToString text in a new XText and
                // comparing contents as above.
                ret = this.Equals(new XTextAbstractor(num.Value.ToString()));
            }

            return ret;
        }

        public override string ToString()
        {
            return string.Format("String: {0}", String);
        }

        /// <summary>
        /// Truth follows XPath string rules: any non-empty text is true, so "0" and "false" are
        /// true while "" is false.
        /// </summary>
        public override bool ToBool()
        {
            return String != null && !string.IsNullOrEmpty(String.ToString());
        }
    }
}
