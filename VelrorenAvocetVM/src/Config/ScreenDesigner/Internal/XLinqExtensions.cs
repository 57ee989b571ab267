/*
 * Extension methods that find, test and remove XML attributes by local name, ignoring namespaces,
 * and that walk up an element's ancestors by tag name. Lookups prefer an exact local-name match
 * and fall back to a case-insensitive one. Every method except FindParentByTagName treats a null
 * element as having no attributes.
 */
#region Using Directives

using System;
using System.Linq;
using System.Xml.Linq;

#endregion

namespace Velroren.AvocetVM.Config.ScreenDesigner.Internal
{
    public static class XLinqExtensions
    {
        public static void ClearAttr(this XElement source, string attributeName)
        {
            if (source == null)
            {
                return;
            }

            // Lowercasing the requested name once lets the filter compare it with each lowercased
            // local name, so "Width" removes width, WIDTH and Width alike.
            attributeName = attributeName.ToLowerInvariant();
            // The list is built before any removal so that the attribute sequence is not changed
            // while it is being enumerated.
            var deleteList = source.Attributes()
                                   .Where(attr => attr.Name.LocalName.ToLowerInvariant() == attributeName)
                                   .Select(attr => attr.Name)
                                   .ToList();
            // Setting an attribute's value to null removes the attribute.
            deleteList.ForEach(attrName => source.SetAttributeValue(attrName, null));
        }

        /// <summary>
        /// Looks up an attribute on an element (case-insensitively).
        /// </summary>
        public static string AttrValue(this XElement source, string attributeName, string defValue = "")
        {
            if (source == null)
            {
                return defValue;
            }

            string s1;
            string attrValue;
            // The matched name is discarded. A missing attribute gives defValue, while a present
            // but empty attribute gives an empty string.
            return !TryGetAttrValue(source, attributeName, out s1, out attrValue) ? defValue : attrValue;
        }

        public static bool TryGetAttrValue(this XElement source, string attributeName, out string actualAttributeName, out string value)
        {
            if (source == null)
            {
                actualAttributeName = attributeName;
                value = string.Empty;
                return false;
            }

            // Given attributes "Name" and "name", asking for "name" finds the second by exact
            // match. Asking for "NAME" falls back to whichever of the two comes first in document
            // order.
            var attr = source.Attributes()
                             .FirstOrDefault(att => att.Name.LocalName == attributeName) ??
                       source.Attributes()
                             .FirstOrDefault(att => att.Name.LocalName.ToLowerInvariant() == attributeName.ToLowerInvariant());

            // When nothing matches, the requested name is passed back unchanged and the value is
            // empty.
            actualAttributeName = attr == null ? attributeName : attr.Name.LocalName;
            value = attr == null ? string.Empty : attr.Value;
            return attr != null;
        }

        public static bool IsAttrDefined(this XElement source, string attributeName, out bool exactMatchFound)
        {
            if (source == null)
            {
                exactMatchFound = false;
                return false;
            }

            var attr = source.Attributes()
                             .FirstOrDefault(att => att.Name.LocalName == attributeName) ??
                       source.Attributes()
                             .FirstOrDefault(att => att.Name.LocalName.ToLowerInvariant() == attributeName.ToLowerInvariant());
            if (attr == null)
            {
                exactMatchFound = false;
                return false;
            }

            var actualAttributeName = attr.Name.LocalName;
            // Asking for "id" when only "ID" exists returns true, with exactMatchFound set to
            // false.
            exactMatchFound = actualAttributeName == attributeName;
            return true;
        }

        public static XElement FindParentByTagName(this XElement source, string tagName, bool caseInsensitive)
        {
            var nameEqualsFn = new Func<XName, string, bool>((name, tag) => name.LocalName == tag);
            if (caseInsensitive)
            {
                tagName = tagName.ToLowerInvariant();
                nameEqualsFn = new Func<XName, string, bool>((name, tag) => name.LocalName.ToLowerInvariant() == tag);
            }
            // The search starts at the parent, so the element itself never matches. The result is
            // null when no ancestor matches.
            var curSource = source.Parent;
            while (curSource != null && !nameEqualsFn(curSource.Name, tagName))
            {
                curSource = curSource.Parent;
            }

            return curSource;
        }
    }
}
