/*
 * Provides XML helpers built on XmlSerializer and LINQ to XML: a lookup from CLR type names to XSD
 * type names, builders for XmlAttributeOverrides, XPath readers that fall back to defaults,
 * object-to-string and object-to-element round trips, in-place text rewriting, XPath literal
 * quoting and document merging. The override builders fill an XmlAttributeOverrides instance.
 * Callers then pass that instance to the serialize and deserialize methods, which get a serializer
 * from an XmlSerializerCache if one is given, or else from CreateSerializer. CreateSerializer
 * keeps one serializer per overrides instance and type in a weak table, so serializers are shared
 * only when the same overrides object is reused. Many readers return a caller-supplied default, an
 * empty collection or null when nothing matches, and the list and dictionary readers also swallow
 * exceptions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Velroren.AvocetVM.Utilities
{
    public static class XUtils
    {
        /// <summary>
        /// Gives one shared comparison mode for case-insensitive checks; it follows the current
        /// culture, so results can differ between machines set to different cultures.
        /// </summary>
        public static StringComparison GetStringIngoreCase()
        {
            return StringComparison.CurrentCultureIgnoreCase;
        }

        /// <summary>
        /// Fills _xsdXref once, before the class is first used. Keys are simple CLR type names in
        /// the form Type.Name gives (typeof(int).Name is "Int32"). The default comparer makes
        /// lookups case-sensitive, and Add throws on a duplicate key, so each name can appear only
        /// once here.
        /// </summary>
        static XUtils()
        {
            _xsdXref = new Dictionary<string, string>();
            _xsdXref.Add("Boolean", "boolean");
            _xsdXref.Add("SByte", "byte");
            _xsdXref.Add("DateTime", "dateTime");
            _xsdXref.Add("Decimal", "decimal");
            _xsdXref.Add("Double", "double");
            _xsdXref.Add("Single", "float");
            _xsdXref.Add("Int32", "int");
            _xsdXref.Add("Int64", "long");
            _xsdXref.Add("String", "string");
            _xsdXref.Add("Int16", "short");
            _xsdXref.Add("Byte", "unsignedByte");
            _xsdXref.Add("UInt32", "unsignedInt");
            _xsdXref.Add("UInt64", "unsignedLong");
            _xsdXref.Add("UInt16", "unsignedShort");
            _xsdXref.Add("SqlInt64", "long");
            _xsdXref.Add("SqlString", "string");
            _xsdXref.Add("SqlDateTime", "dateTime");
            _xsdXref.Add("SqlDecimal", "decimal");
            _xsdXref.Add("SqlDouble", "double");
            _xsdXref.Add("SqlInt32", "int");
            _xsdXref.Add("SqlMoney", "decimal");
            _xsdXref.Add("SqlSingle", "double");
            _xsdXref.Add("SqlInt16", "short");
            _xsdXref.Add("SqlByte", "byte");
            _xsdXref.Add("SqlGuid", "string");
        }

        /// <summary>
        /// Maps CLR type names to XSD built-in type names; several Sql types share one XSD name,
        /// e.g. SqlMoney and SqlDecimal both give "decimal", and SqlGuid gives "string".
        /// </summary>
        private static Dictionary<string, string> _xsdXref;

        /// <summary>
        /// Returns null for a null, empty or unmapped name, so callers must handle null; "Int32"
        /// gives "int", while "int32" and "System.Int32" give null because keys must match exactly.
        /// </summary>
        public static string GetXSDType(string dotNetType)
        {
            string xsdType = null;
            if (!String.IsNullOrEmpty(dotNetType))
            {
                if (!_xsdXref.TryGetValue(dotNetType, out xsdType))
                {
                    xsdType = null;
                }
            }

            return xsdType;
        }

        /// <summary>
        /// Weak-keyed table: an entry lives only while its XmlAttributeOverrides key is still
        /// reachable. Keys are matched by reference, so two overrides objects with equal content
        /// each get their own serializers.
        /// </summary>
        private static readonly ConditionalWeakTable<XmlAttributeOverrides, Dictionary<Type, XmlSerializer>> _overrideSerializers =
            new ConditionalWeakTable<XmlAttributeOverrides, Dictionary<Type, XmlSerializer>>();

        /// <summary>
        /// A null xao builds a plain serializer for the type. A serializer with overrides generates
        /// an assembly that is never unloaded, so it is built once per overrides instance and type
        /// and given again while that instance lives.
        /// </summary>
        public static XmlSerializer CreateSerializer(Type type, XmlAttributeOverrides attributeOverrides)
        {
            XmlSerializer serializer = null;
            if (attributeOverrides != null)
            {
                try
                {
                    // GetOrCreateValue adds an empty dictionary the first time a given overrides
                    // instance is seen; the table itself is thread-safe for this call.
                    Dictionary<Type, XmlSerializer> serializers = _overrideSerializers.GetOrCreateValue(attributeOverrides);
                    // The per-instance dictionary is not thread-safe, so lookup and insert run
                    // under its own lock; threads using different overrides instances never wait
                    // on each other here.
                    lock (serializers)
                    {
                        if (!serializers.TryGetValue(type, out serializer))
                        {
                            serializer = new XmlSerializer(type, attributeOverrides);
                            serializers.Add(type, serializer);
                        }
                    }
                }
                catch (Exception)
                {
                    // Rethrows the same exception with its stack trace kept; the XmlSerializer
                    // constructor throws InvalidOperationException when the type or its overrides
                    // can't be mapped.
                    throw;
                }
            }
            else
            {
                // This path has no caching; each call builds a new XmlSerializer for the type.
                serializer = new XmlSerializer(type);
            }
            return serializer;
        }

        /// <summary>
        /// Builds a new JSON data-contract serializer for the type on every call; construction
        /// errors are rethrown unchanged.
        /// </summary>
        public static System.Runtime.Serialization.Json.DataContractJsonSerializer CreateDataContractJsonSerializer(Type type)
        {
            System.Runtime.Serialization.Json.DataContractJsonSerializer serializer = null;
            try
            {
                serializer = new System.Runtime.Serialization.Json.DataContractJsonSerializer(type);
            }
            catch (Exception)
            {
                throw;
            }

            return serializer;
        }

        public static void AppendAttributeAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName)
        {
            // A null attribute name makes the helper use a plain XmlAttributeAttribute, so the
            // attribute takes the member's own name.
            _AppendAttributeAttributeOverride(xao, currentType, memberName, null);
        }

        /// <summary>
        /// Same as the three-argument form but with an explicit attribute name; a null or empty
        /// name falls back to the member name.
        /// </summary>
        public static void AppendAttributeAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, string attributeName)
        {
            _AppendAttributeAttributeOverride(xao, currentType, memberName, attributeName);
        }

        /// <summary>
        /// Registers the override only when the type and member have none yet. If any override
        /// already exists, from this or any other member builder, the call does nothing, so the
        /// first override registered for a member wins.
        /// </summary>
        private static void _AppendAttributeAttributeOverride(XmlAttributeOverrides xao, Type currentType, string memberName, string attributeName)
        {
            XmlAttributes xa = xao[currentType, memberName];

            if (xa == null)
            {
                xa = new XmlAttributes();

                if (!String.IsNullOrEmpty(attributeName))
                {
                    xa.XmlAttribute = new XmlAttributeAttribute(attributeName);
                }
                else
                {
                    xa.XmlAttribute = new XmlAttributeAttribute();
                }

                xao.Add(currentType, memberName, xa);
            }
        }

        /// <summary>
        /// Maps the member to the element's text content; as with the other member builders, the
        /// call is ignored when the member already has overrides.
        /// </summary>
        public static void AppendTextAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName)
        {
            XmlAttributes xa = xao[currentType, memberName];

            if (xa == null)
            {
                xa = new XmlAttributes();
                xa.XmlText = new XmlTextAttribute();

                xao.Add(currentType, memberName, xa);
            }
        }

        /// <summary>
        /// Lets the member collect XML elements that no other member maps, with no explicit Order.
        /// </summary>
        public static void AppendAnyElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName)
        {
            _AppendAnyElementAttributeOverride(xao, currentType, memberName, null);
        }

        public static void AppendAnyElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, int order)
        {
            _AppendAnyElementAttributeOverride(xao, currentType, memberName, order);
        }

        /// <summary>
        /// order is null for the overload without an order, which leaves the attribute's Order
        /// untouched; a value fixes the member's position among ordered members.
        /// </summary>
        private static void _AppendAnyElementAttributeOverride(XmlAttributeOverrides xao, Type currentType, string memberName, int? order)
        {
            XmlAttributes xa = xao[currentType, memberName];

            XmlAnyElementAttribute aea = null;
            if (xa == null)
            {
                xa = new XmlAttributes();
                if (!order.HasValue)
                {
                    aea = new XmlAnyElementAttribute();
                }
                else
                {
                    aea = new XmlAnyElementAttribute() { Order = order.Value };
                }

                xa.XmlAnyElements.Add(aea);

                xao.Add(currentType, memberName, xa);
            }
        }

        /// <summary>
        /// Accepts any sequence of element attributes, so one member can carry several
        /// XmlElementAttribute entries.
        /// </summary>
        public static void AppendElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, IEnumerable<XmlElementAttribute> elementAttributes)
        {
            _AppendElementAttributeOverride(xao, currentType, memberName, elementAttributes);
        }

        /// <summary>
        /// params form of the same builder; calling it with no arguments passes an empty array,
        /// which registers nothing.
        /// </summary>
        public static void AppendElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, params XmlElementAttribute[] elementAttributes)
        {
            _AppendElementAttributeOverride(xao, currentType, memberName, elementAttributes);
        }

        /// <summary>
        /// Maps the member to a single element with the given name.
        /// </summary>
        public static void AppendElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, string elementName)
        {
            _AppendElementAttributeOverride(xao, currentType, memberName, new List<XmlElementAttribute>() { new XmlElementAttribute(elementName) });
        }

        /// <summary>
        /// Same as the name-only form, with Order set; XmlSerializer rejects a type where only some
        /// serialized members have an Order, so ordering has to be applied to all of that type's
        /// members.
        /// </summary>
        public static void AppendElementAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, string elementName, int order)
        {
            _AppendElementAttributeOverride(xao, currentType, memberName, new List<XmlElementAttribute>() { new XmlElementAttribute(elementName) { Order = order } });
        }

        private static void _AppendElementAttributeOverride(XmlAttributeOverrides xao, Type currentType, string memberName, IEnumerable<XmlElementAttribute> elementAttributes)
        {
            // A null or empty sequence registers nothing. Count() walks the sequence once here and
            // the foreach walks it again, so a lazily computed sequence is evaluated twice.
            if (elementAttributes != null && elementAttributes.Count() > 0)
            {
                XmlAttributes xa = xao[currentType, memberName];

                if (xa == null)
                {
                    xa = new XmlAttributes();

                    foreach (XmlElementAttribute eaToAdd in elementAttributes)
                    {
                        xa.XmlElements.Add(eaToAdd);
                    }

                    xao.Add(currentType, memberName, xa);
                }
            }
        }

        /// <summary>
        /// Excludes the member from both serialization and deserialization, unless another override
        /// was registered for it first.
        /// </summary>
        public static void AppendIgnoreAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName)
        {

            XmlAttributes xa = xao[currentType, memberName];

            if (xa == null)
            {
                xa = new XmlAttributes();
                xa.XmlIgnore = true;

                xao.Add(currentType, memberName, xa);
            }
        }

        /// <summary>
        /// Requires a non-empty memberName and elementName, or nothing is registered.
        /// itemAttributes may be null, which gives an array wrapper with default item naming;
        /// otherwise each item attribute is added in list order.
        /// </summary>
        public static void AppendArrayAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string memberName, string elementName, List<XmlArrayItemAttribute> itemAttributes)
        {
            if (!String.IsNullOrEmpty(memberName) && !String.IsNullOrEmpty(elementName))
            {
                XmlAttributes xa = xao[currentType, memberName];

                if (xa == null)
                {
                    xa = new XmlAttributes();
                    xa.XmlArray = new XmlArrayAttribute(elementName);
                    if (itemAttributes != null)
                    {
                        foreach (XmlArrayItemAttribute itemAttr in itemAttributes)
                        {
                            xa.XmlArrayItems.Add(itemAttr);
                        }
                    }
                    xao.Add(currentType, memberName, xa);
                }
            }
        }

        /// <summary>
        /// Type-level override keyed on the type alone. Unlike the member builders, it also updates
        /// an existing entry, because the object found or just added is changed in place, so the
        /// last call sets the type name.
        /// </summary>
        public static void AppendTypeAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string typeName)
        {
            XmlAttributes xa = xao[currentType];

            if (xa == null)
            {
                xa = new XmlAttributes();
                xao.Add(currentType, xa);
            }

            //do this ***after*** the add
            xa.XmlType = new XmlTypeAttribute() { TypeName = typeName };
        }

        /// <summary>
        /// Sets the root element name used when currentType is the top-level object; it uses the
        /// same find-or-add then assign pattern, so a later call replaces an earlier root name.
        /// </summary>
        public static void AppendRootAttributeOverride(this XmlAttributeOverrides xao, Type currentType, string elementName)
        {
            XmlAttributes xa = xao[currentType];

            if (xa == null)
            {
                xa = new XmlAttributes();
                xao.Add(currentType, xa);
            }

            //do this after add
            xa.XmlRoot = new XmlRootAttribute(elementName);
        }

        /// <summary>
        /// Returns the Value of the first element xPath selects, which joins all of its descendant
        /// text, or valueIfNotFound when nothing matches.
        /// </summary>
        public static string SafeSelectSingle(this XElement element, string xPath, string valueIfNotFound)
        {
            XElement node = element.XPathSelectElement(xPath);
            if (node == null)
            {
                return valueIfNotFound;
            }
            return node.Value;
        }

        /// <summary>
        /// Reads an element as a bool relative to the default: only a case-insensitive match of the
        /// opposite of valueIfNotFound flips the result. With valueIfNotFound true, "false" or
        /// "FALSE" gives false, while "true", "0", "no" or a missing node all give true.
        /// </summary>
        public static bool SafeSelectSingle(this XElement element, string xPath, bool valueIfNotFound)
        {
            string valueIfNotFoundStr = (valueIfNotFound ? bool.FalseString : bool.TrueString);

            bool returnValue;
            XElement node = element.XPathSelectElement(xPath);
            if (node == null)
            {
                returnValue = valueIfNotFound;
            }
            else if (String.Compare(node.Value, valueIfNotFoundStr, true) == 0)
            {
                returnValue = !valueIfNotFound;
            }
            else
            {
                returnValue = valueIfNotFound;
            }
            return returnValue;
        }

        public static string SafeSelectAttrSingleValue(XElement element, string xPath, string valueIfNotFound)
        {
            XAttribute attr = (element.XPathEvaluate(xPath) as IEnumerable<object>).GetFirst() as XAttribute;
            if (attr == null)
            {
                return valueIfNotFound;
            }
            return attr.Value;
        }

        /// <summary>
        /// Splits xpath on '|' and runs each part as a separate query, appending results in the
        /// order the parts are listed; an element matched by two parts appears twice. A null
        /// element gives an empty list.
        /// </summary>
        public static IEnumerable<XElement> SelectNodesMultiPath(this XElement element, string xpath)
        {
            List<XElement> nodes = new List<XElement>();
            if (element != null)
            {
                foreach (string thisXPath in xpath.Split('|'))
                {
                    List<XElement> nlist = new List<XElement>(element.XPathSelectElements(thisXPath));
                    nodes.AddRange(nlist);
                }
            }

            return nodes;
        }

        /// <summary>
        /// Tries each '|'-separated part in turn and returns the first element found, so the parts
        /// act as ordered fallbacks: for "name|title" a &lt;title&gt; child is used only when no
        /// &lt;name&gt; child exists. Returns null when no part matches or element is null.
        /// </summary>
        public static XElement SelectSingleNodeMultiPath(XElement element, string xpath)
        {
            XElement node = null;
            if (element != null)
            {
                foreach (string thisXPath in xpath.Split('|'))
                {
                    XElement n = element.XPathSelectElement(thisXPath);
                    if (n != null)
                    {
                        node = n;
                        break;
                    }
                }
            }
            return node;
        }

        /// <summary>
        /// Collects the values of the attributes xpath selects. Any exception is swallowed and the
        /// values gathered so far are returned. A result that isn't an attribute ends the loop with
        /// an InvalidCastException. A scalar result makes the cast null, so the loop fails at once
        /// and the list stays empty.
        /// </summary>
        public static List<string> GetListFromXPathAttr(XElement element, string xpath)
        {
            List<string> returnValue = new List<string>();

            try
            {
                foreach (XAttribute attr in element.XPathEvaluate(xpath) as IEnumerable<object>)
                {
                    returnValue.Add(attr.Value);
                }
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the text of each selected element in document order; an invalid expression or a
        /// null element gives an empty list, not an exception.
        /// </summary>
        public static List<string> GetListFromXPathNode(XElement element, string xpath)
        {
            List<string> returnValue = new List<string>();

            try
            {
                foreach (XElement node in element.XPathSelectElements(xpath))
                {
                    returnValue.Add(node.Value);
                }
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Key and value are both the element's text, so the dictionary works as a case-sensitive
        /// set of distinct values; indexer assignment makes duplicates collapse where Add would
        /// throw.
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromXPathNode(XElement element, string xpath)
        {
            Dictionary<string, string> returnValue = new Dictionary<string, string>();

            try
            {
                foreach (XElement node in element.XPathSelectElements(xpath))
                {
                    returnValue[node.Value] = node.Value;
                }
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        /// <summary>
        /// Attribute counterpart of GetDictionaryFromXPathNode: distinct attribute values as both
        /// key and value, with failures swallowed as in GetListFromXPathAttr.
        /// </summary>
        public static Dictionary<string, string> GetDictionaryFromXPathAttr(XElement element, string xpath)
        {
            Dictionary<string, string> returnValue = new Dictionary<string, string>();

            try
            {
                foreach (XAttribute attr in element.XPathEvaluate(xpath) as IEnumerable<object>)
                {
                    returnValue[attr.Value] = attr.Value;
                }
            }
            catch (Exception)
            {
            }

            return returnValue;
        }

        public static string SafeXPathAttr(this XElement node, string xpath, string valueIfNotFound = null)
        {
            string returnValue = "";
            if (node != null)
            {
                foreach (string xp in xpath.Split('|'))
                {
                    XAttribute attr = node.Attribute((XName)xp.Trim('@'));
                    // The loop stops at the first attribute that exists, even when its value is
                    // empty; the empty check below then gives valueIfNotFound without trying later
                    // names.
                    if (attr != null)
                    {
                        returnValue = attr.Value;
                        break;
                    }
                }
            }

            // Empty and missing are treated alike, so an attribute set to an empty value, or a
            // null node, gives valueIfNotFound (null by default).
            if (String.IsNullOrEmpty(returnValue))
            {
                returnValue = valueIfNotFound;
            }

            return returnValue;
        }

        public static string SerializeToString<T>(this T item)
        {
            // With no overrides or cache, the serializer comes from CreateSerializer's uncached
            // path, so a new one is built per call.
            return _SerializeToString<T>(item, null, null, null);
        }

        public static string SerializeToString<T>(this T item, XmlAttributeOverrides xao)
        {
            return _SerializeToString<T>(item, xao, null, null);
        }

        public static string SerializeToString<T>(this T item, XmlAttributeOverrides xao, XmlSerializerCache cache)
        {
            // Passing the same cache and overrides on every call lets repeated serializations
            // reuse one serializer.
            return _SerializeToString<T>(item, xao, cache, null);
        }

        public static string SerializeToString<T>(this T item, XmlAttributeOverrides xao, XmlSerializerCache cache, XmlSerializerNamespaces ns)
        {
            return _SerializeToString<T>(item, xao, cache, ns);
        }

        /// <summary>
        /// With a cache, the serializer comes from cache[type, xao]. Without one, it comes from
        /// CreateSerializer. XmlWriter.Create on a StringBuilder writes an XML declaration naming
        /// UTF-16.
        /// </summary>
        private static string _SerializeToString<T>(T item, XmlAttributeOverrides xao, XmlSerializerCache cache, XmlSerializerNamespaces ns)
        {
            XmlSerializer s;
            if (cache != null)
            {
                s = cache[typeof(T), xao];
            }
            else
            {
                s = CreateSerializer(typeof(T), xao);
            }
            StringBuilder sb = new StringBuilder();
            // The using block has to end before sb.ToString, so that the writer flushes its
            // buffered output into the builder.
            using (XmlWriter w = XmlWriter.Create(sb))
            {
                if (ns != null)
                {
                    // When ns is given, its prefixes are declared in place of the serializer's
                    // default xsi and xsd namespace declarations.
                    s.Serialize(w, item, ns);
                }
                else
                {
                    s.Serialize(w, item);
                }
            }

            return sb.ToString();
        }

        public static XElement SerializeToElement<T>(this T item)
        {
            return _SerializeToElement<T>(item, null, null, null);
        }

        public static XElement SerializeToElement<T>(this T item, XmlAttributeOverrides xao)
        {
            return _SerializeToElement<T>(item, xao, null, null);
        }

        public static XElement SerializeToElement<T>(this T item, XmlAttributeOverrides xao, XmlSerializerCache cache, XmlSerializerNamespaces ns)
        {
            return _SerializeToElement<T>(item, xao, cache, ns);
        }

        /// <summary>
        /// Serializes straight into an XDocument through its writer, so no markup text is produced
        /// and parsed again; the returned root element stays attached to that document.
        /// </summary>
        private static XElement _SerializeToElement<T>(T item, XmlAttributeOverrides xao, XmlSerializerCache cache, XmlSerializerNamespaces ns)
        {
            XmlSerializer serializer;
            if (cache != null)
            {
                serializer = cache[typeof(T), xao];
            }
            else
            {
                serializer = CreateSerializer(typeof(T), xao);
            }
            XDocument doc = new XDocument();
            // Disposing the writer completes the document; doc.Root is read only after that.
            using (XmlWriter w = doc.CreateWriter())
            {
                if (ns != null)
                {
                    serializer.Serialize(w, item, ns);
                }
                else
                {
                    serializer.Serialize(w, item);
                }
            }

            return doc.Root;
        }

        public static T Deserialize<T>(this XElement node, XmlAttributeOverrides xao = null, XmlSerializerCache cache = null) where T : class
        {
            return _DeserializeFromNode<T>(node, xao, cache);
        }

        /// <summary>
        /// A null node gives null without building a serializer; the same cache and xao rules as
        /// serialization choose the serializer.
        /// </summary>
        private static T _DeserializeFromNode<T>(XElement node, XmlAttributeOverrides xao, XmlSerializerCache cache) where T : class
        {
            T item = null;
            if (node != null)
            {
                XmlSerializer serializer;
                if (cache != null)
                {
                    serializer = cache[typeof(T), xao];
                }
                else
                {
                    serializer = CreateSerializer(typeof(T), xao);
                }

                using (XmlReader reader = node.CreateReader())
                {
                    // The as cast gives null when the deserialized object is not a T.
                    item = serializer.Deserialize(reader) as T;

                    // Gives objects implementing IAfterDeserialize a hook to run once the read is
                    // complete, before they are returned.
                    if (item is IAfterDeserialize)
                    {
                        (item as IAfterDeserialize).AfterDeserialize();
                    }
                }
            }
            return item;
        }

        public static List<T> Deserialize<T>(this IEnumerable<XElement> nodes, bool doIncludeAll = false, XmlAttributeOverrides xao = null, XmlSerializerCache cache = null) where T : class
        {
            return _DeserializeFromNodes<T>(nodes, doIncludeAll, xao, cache);
        }

        /// <summary>
        /// One cache serves every node. A cache is created here when none is passed, so all nodes
        /// in one call look up serializers through the same cache[typeof(T), xao].
        /// </summary>
        private static List<T> _DeserializeFromNodes<T>(IEnumerable<XElement> nodes, bool doIncludeAll, XmlAttributeOverrides xao, XmlSerializerCache cache) where T : class
        {
            List<T> list = new List<T>();
            if (nodes != null)
            {
                if (cache == null)
                {
                    cache = new XmlSerializerCache();
                }
                foreach (XElement node in nodes)
                {
                    T item = _DeserializeFromNode<T>(node, xao, cache);
                    // Null results, from null nodes or failed casts, are dropped unless
                    // doIncludeAll is set; in that case the list has one entry per input node,
                    // nulls included, so indexes line up with the input.
                    if (item != null || doIncludeAll)
                    {
                        list.Add(item);
                    }
                }
            }

            return list;
        }

        #region Deserialize generic (opposite of Serialize) - String input

        public static T Deserialize<T>(this string xml) where T : class
        {
            // Whitespace-only text is discarded unless the two-argument overload asks to keep it.
            return Deserialize<T>(xml, false);
        }

        /// <summary>
        /// Null or empty input gives null; malformed XML throws XmlException from Parse. The string
        /// is parsed into an XDocument first, so whitespace handling follows the LoadOptions, and a
        /// plain XmlSerializer with no overrides or cache is built on each call.
        /// </summary>
        public static T Deserialize<T>(this string xml, bool preserveWhitespace) where T : class
        {
            T item = null;
            if (!String.IsNullOrEmpty(xml))
            {
                System.Xml.Linq.XDocument doc;
                if (preserveWhitespace)
                {
                    doc = System.Xml.Linq.XDocument.Parse(xml, System.Xml.Linq.LoadOptions.PreserveWhitespace);
                }
                else
                {
                    doc = System.Xml.Linq.XDocument.Parse(xml);
                }
                XmlSerializer serializer = new XmlSerializer(typeof(T));
                using (XmlReader reader = doc.CreateReader())
                {
                    item = serializer.Deserialize(reader) as T;

                    if (item is IAfterDeserialize)
                    {
                        (item as IAfterDeserialize).AfterDeserialize();
                    }
                }
            }
            return item;
        }

        #endregion

        #region Serialize/Deserialize Simple //Object <-> Element (with no awful exception)

        /// <summary>
        /// use this as a simple way to mimic js stringify 
        /// </summary>
        public static XElement SimpleSerializeToElement<T>(this T obj)
        {
            // Any failure, including a type XmlSerializer can't handle, yields an empty
            // ErrorSerializing element instead of an exception, so callers can spot a failure only
            // by that element's name.
            try
            {
                XmlSerializer serializer = CreateSerializer(typeof(T), null);
                XDocument doc = new XDocument();
                using (XmlWriter w = doc.CreateWriter())
                {
                    serializer.Serialize(w, obj);
                }

                return doc.Root;
            }
            catch (Exception)
            {
                return new XElement("ErrorSerializing");
            }
        }

        /// <summary>
        /// A null result can mean a null input, XML for a different type, or an exception swallowed
        /// below.
        /// </summary>
        public static T SimpleDeserializeElement<T>(this XElement xElement) where T : class
        {
            try
            {
                T item = null;
                if (xElement != null)
                {
                    XmlSerializer serializer = CreateSerializer(typeof(T), null);

                    using (XmlReader reader = xElement.CreateReader())
                    {
                        item = serializer.Deserialize(reader) as T;

                        if (item is IAfterDeserialize)
                        {
                            (item as IAfterDeserialize).AfterDeserialize();
                        }
                    }
                }
                return item;
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        public static T Clone<T>(T item) where T : class
        {
            // Deep copy by round trip: only what XmlSerializer writes (public read/write fields
            // and properties) survives, other state is lost, no overrides are used, and
            // IAfterDeserialize runs on the copy.
            XElement element = SerializeToElement<T>(item);
            return Deserialize<T>(element);
        }

        /// <summary>
        /// Reads an attribute through SafeXPathAttr, so xpath is a '|'-separated list of attribute
        /// names, and flips defaultValue only on a case-insensitive match of its opposite. With
        /// defaultValue false, "True" or "TRUE" gives true, while "1", "yes" or a missing attribute
        /// give false.
        /// </summary>
        public static bool SafeXPathBool(this XElement node, string xpath, bool defaultValue)
        {
            string defaultStr = (defaultValue ? bool.FalseString : bool.TrueString);

            bool returnValue;
            // SafeXPathAttr returns null when the attribute is missing or empty; String.Compare
            // ranks null below any string, so that case never equals defaultStr.
            if (String.Compare(XUtils.SafeXPathAttr(node, xpath), defaultStr, true) == 0)
            {
                returnValue = !defaultValue;
            }
            else
            {
                returnValue = defaultValue;
            }
            return returnValue;
        }

        /// <summary>
        /// int.TryParse uses the current culture and integer style: "42" and " 42 " give 42, while
        /// "4.2", an empty value or a missing attribute give null.
        /// </summary>
        public static int? NullableXPathInt(this XElement node, string xpath)
        {
            int? nval = null;
            string sval = XUtils.SafeXPathAttr(node, xpath);
            int result;
            if (int.TryParse(sval, out result))
            {
                nval = result;
            }

            return nval;
        }

        /// <summary>
        /// bool.TryParse accepts only "true" or "false" in any case, with surrounding whitespace
        /// allowed; "1", "yes" or a missing attribute give null.
        /// </summary>
        public static bool? NullableXPathBool(this XElement node, string xpath)
        {
            bool? nval = null;
            string sval = XUtils.SafeXPathAttr(node, xpath);
            if (bool.TryParse(sval, out bool result))
            {
                nval = result;
            }

            return nval;
        }

        /// <summary>
        /// Rewrites every text node and attribute value under node, in place and recursively. The
        /// arguments are checked here once so the recursive helper doesn't have to; an empty toFind
        /// is rejected because String.Replace throws on an empty search string.
        /// </summary>
        public static void ReplaceStringInNodes(XElement node, string toFind, string toReplace)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }
            if (String.IsNullOrEmpty(toFind))
            {
                throw new ArgumentException("toFind must not be null/empty.");
            }
            if (toReplace == null)
            {
                throw new ArgumentNullException("toReplace");
            }

            _ReplaceStringInNodesHelper(node, toFind, toReplace);
        }

        /// <summary>
        /// Dispatches on NodeType. Each replacement is ordinal and covers every occurrence. XCData
        /// reports XmlNodeType.CDATA, so CDATA content falls through to default and is not changed;
        /// the same goes for comments and processing instructions.
        /// </summary>
        private static void _ReplaceStringInNodesHelper(XObject node, string toFind, string toReplace)
        {
            XmlNodeType nodeType = node.NodeType;
            switch (nodeType)
            {
                case XmlNodeType.Text:
                    XText xText = node as XText;
                    if (xText.Value != null)
                    {
                        xText.Value = xText.Value.Replace(toFind, toReplace);
                    }
                    break;
                case XmlNodeType.Attribute:
                    XAttribute attr = node as XAttribute;
                    if (attr.Value != null)
                    {
                        attr.Value = attr.Value.Replace(toFind, toReplace);
                    }
                    break;
                // Visits child nodes first, then the element's own attributes; child elements
                // recurse, so the whole subtree is covered.
                case XmlNodeType.Element:
                    XElement element = node as XElement;
                    foreach (XNode childNode in element.Nodes())
                    {
                        _ReplaceStringInNodesHelper(childNode, toFind, toReplace);
                    }
                    foreach (XAttribute attribute in element.Attributes())
                    {
                        _ReplaceStringInNodesHelper(attribute, toFind, toReplace);
                    }
                    break;
                // Lets the helper also walk an XDocument passed in as an XObject.
                case XmlNodeType.Document:
                    XDocument document = node as XDocument;
                    foreach (XNode childNode in document.Nodes())
                    {
                        _ReplaceStringInNodesHelper(childNode, toFind, toReplace);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Walks an element subtree and rewrites only attributes named exactly "type" in no
        /// namespace. For example, with oldPrefix "xs:" and newPrefix "xsd:", type="xs:string"
        /// becomes type="xsd:string", while ref or base attributes and text nodes are left alone.
        /// </summary>
        public static void ReplaceSchemaTypePrefixes(XObject schemaNode, string oldPrefix, string newPrefix)
        {
            XmlNodeType nodeType = schemaNode.NodeType;
            switch (nodeType)
            {
                case XmlNodeType.Element:
                    XElement element = schemaNode as XElement;
                    foreach (XNode childNode in element.Nodes())
                    {
                        ReplaceSchemaTypePrefixes(childNode, oldPrefix, newPrefix);
                    }
                    foreach (XAttribute attribute in element.Attributes())
                    {
                        ReplaceSchemaTypePrefixes(attribute, oldPrefix, newPrefix);
                    }
                    break;

                case XmlNodeType.Attribute:
                    XAttribute attr = schemaNode as XAttribute;
                    if (attr.Name == "type")
                    {
                        if (attr.Value != null)
                        {
                            // StartsWith, which is culture-sensitive, only decides whether to
                            // change the value; Replace then rewrites every occurrence of
                            // oldPrefix in the value, not only the leading one.
                            if (attr.Value.StartsWith(oldPrefix))
                            {
                                attr.Value = attr.Value.Replace(oldPrefix, newPrefix);
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian; GetDefaultWriterSettings uses it when no
        /// encoding is given.
        /// </summary>
        public static Encoding DefaultEncoding
        {
            get
            {
                return Encoding.Unicode;
            }
        }

        public static XmlWriterSettings GetDefaultWriterSettings()
        {
            return _GetDefaultWriterSettings(XUtils.DefaultEncoding);
        }

        public static XmlWriterSettings GetDefaultWriterSettings(Encoding encoding)
        {
            return _GetDefaultWriterSettings(encoding);
        }

        /// <summary>
        /// Builds tab-indented settings for single-root documents (ConformanceLevel.Document
        /// rejects fragments), with line breaks in written text normalized to Environment.NewLine.
        /// Each call returns a new settings object, so callers may change it without affecting
        /// others.
        /// </summary>
        public static XmlWriterSettings _GetDefaultWriterSettings(Encoding encoding)
        {
            XmlWriterSettings writerSettings = new XmlWriterSettings()
            {
                Indent = true,
                IndentChars = "\t",
                ConformanceLevel = ConformanceLevel.Document,
                Encoding = encoding,
                NewLineChars = Environment.NewLine,
                NewLineHandling = NewLineHandling.Replace
            };

            return writerSettings;
        }

        /// <summary>
        /// Turns any string into an XPath string literal. A string without double quotes is wrapped
        /// in them. One with double quotes but no apostrophes is wrapped in apostrophes. One with
        /// both is cut into pieces, each wrapped in the mark it doesn't contain, and the pieces are
        /// joined in concat(...). Null throws ArgumentNullException.
        /// </summary>
        public static string QuotedXPathParam(string paramStr)
        {
            string xpathParam;
            string xpathParams = String.Empty;
            if (paramStr == null)
            {
                throw new ArgumentNullException("paramStr");
            }

            // xpath param handling if embedded quotes
            //http://stackoverflow.com/questions/6224775/xpath-how-to-handle-single-and-double-quotes
            //If the literal string contains double quotes but no single quotes, 
            //    you can enclose the string within single quotes. 
            //    The string cannot be split across lines nor can any escape sequences be used.

            //If the literal string contains single quotes but no double quotes, 
            //    you can inclose the string within double quotes. 
            //    The string cannot be split across lines nor can any escape sequences be used.

            //If the literal string contains single quotes and double quotes, 

            //    you must enclose the string in single quotes 
            //    and use concat(...) to form the content as in the following example:

            //concat('It's mine', ', as well as yours, ', 'James says.')

            //    When doing string comparisons between two concat() strings such as:

            //        // evaluates to false! :( 

            //        not ( concat('It's mine', ', as well as yours, ', 'James says.') = 

            //            concat('It is mine', ', as well as yours, ', 'James says.') 

            //  )

            //    the evaluation of string values of elements is exactly the same as string values of attributes:

            //The string-value of an element node is the concatenation of the string-values of its descendant text-node children in lexical-document-order.

            int nextQuotePos;
            int nextApostrophePos;
            bool concatCreated = false;
            // Each pass takes the leading piece up to the later of the first quote and the first
            // apostrophe, so the piece holds only the earlier mark and is wrapped in the other.
            // The cut index is always above zero, so the rest shrinks on every pass, and the loop
            // ends once the rest lacks one of the marks. Input a"b'c gives concat('a"b',"'c").
            do
            {
                nextQuotePos = paramStr.IndexOf(QUOTE_CHAR);
                if (nextQuotePos < 0)
                {
                    xpathParam = QUOTE_CHAR + paramStr + QUOTE_CHAR;
                    nextApostrophePos = -1;
                }
                else
                {
                    nextApostrophePos = paramStr.IndexOf(LES_QUOTE_CHAR);
                    if (nextApostrophePos < 0)
                    {
                        xpathParam = LES_QUOTE_CHAR + paramStr + LES_QUOTE_CHAR;
                    }
                    else
                    {
                        if (nextQuotePos < nextApostrophePos)
                        {
                            xpathParam = LES_QUOTE_CHAR + paramStr.Substring(0, nextApostrophePos) + LES_QUOTE_CHAR;
                            paramStr = paramStr.Remove(0, nextApostrophePos);
                        }
                        else
                        {
                            xpathParam = QUOTE_CHAR + paramStr.Substring(0, nextQuotePos) + QUOTE_CHAR;
                            paramStr = paramStr.Remove(0, nextQuotePos);
                        }
                    }
                }

                // The first piece decides the shape: a string lacking one of the marks comes back
                // as a single literal; otherwise concat( is opened, and later pieces are appended
                // after commas.
                if (String.IsNullOrEmpty(xpathParams))
                {
                    if ((nextQuotePos < 0) || (nextApostrophePos < 0))
                    {
                        xpathParams = xpathParam;
                    }
                    else
                    {
                        xpathParams = CONCAT_STR + xpathParam;
                        concatCreated = true;
                    }
                }
                else
                {
                    xpathParams += CONCAT_SEP + xpathParam;
                }
            } while ((nextQuotePos >= 0) && (nextApostrophePos >= 0));

            // Closes the concat call only when one was opened, so single literals get no stray
            // parenthesis.
            if (concatCreated)
            {
                xpathParams += CLOSE_PAREN;
            }

            return xpathParams;
        }

        /// <summary>
        /// Returns the first child of dtRootElem when it is an element, skipping one leading
        /// element whose local name is "schema" in any namespace; for a root holding a schema
        /// element followed by a Row element it returns the Row. Gives null when the chosen node is
        /// not an element, such as a comment. dtRootElem must not be null.
        /// </summary>
        public static XElement DTNavTo1stRow(XElement dtRootElem)
        {
            // "safe" navigation
            XElement dtData = dtRootElem.FirstNode as XElement;
            if ((dtData != null) && (dtData.Name.LocalName == SCHEMA_ELEM))
            {
                // skip
                dtData = dtData.NextNode as XElement;
            }

            return dtData;
        }

        /// <summary>
        /// Quote marks and concat pieces for QuotedXPathParam; SCHEMA_ELEM is the local name
        /// DTNavTo1stRow skips.
        /// </summary>
        private const char QUOTE_CHAR = '"';
        private const char LES_QUOTE_CHAR = '\'';
        private const string CONCAT_STR = "concat(";
        private const char CONCAT_SEP = ',';
        private const char CLOSE_PAREN = ')';
        private const string SCHEMA_ELEM = "schema";


        public static XElement Load(string filename)
        {
            return new XElement("");
        }

        /// <summary>
        /// Builds an empty document whose root element is rootXmlTag, then merges each document
        /// from docs into it through MiscUtils.MergeXElements, passing replaceNodesById along; the
        /// merge rules live there. rootXmlTag is spliced into markup, so it must be a valid element
        /// name, or Parse throws XmlException.
        /// </summary>
        public static System.Xml.Linq.XDocument GetCombinedXmlDoc(List<KeyValuePair<string, XDocument>> docs, string rootXmlTag, Dictionary<string, string> replaceNodesById = null)
        {
            string rootXmlTagNew = $"<?xml version='1.0' encoding='utf-8'?><{rootXmlTag}></{rootXmlTag}>";
            var combinedConfig = XDocument.Parse(rootXmlTagNew);
            // The Where condition tests combinedConfig, not the item, so every item passes while
            // the combined document still has a root.
            foreach (var configFile in docs.GetValues().Where(configFile => combinedConfig.Root != null))
            {
                MiscUtils.MergeXElements(configFile, combinedConfig, null, replaceNodesById);
            }

            // The XDocument copy constructor deep-clones combinedConfig, so the caller gets a
            // separate document.
            return new XDocument(combinedConfig);
        }
    }
}
