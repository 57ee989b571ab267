using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.XPath;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// Utilities to verify custom and default validation settings for control maps.
    /// </summary>
    public static class ControlMapUtils
    {
        /// <summary>
        /// Get the control map override node from the NavigationParams.ConfigXml
        /// </summary>
        public static XElement GetControlMapOverrideNode(NavigationParams navigationParams)
        {
            // Passing no key selects the first ControlMapOverrides element, whatever its
            // DataContextKey attribute is.
            return _GetControlMapOverrideNode(navigationParams, null);
        }

        /// <summary>
        /// Get the control map override node from the NavigationParams.ConfigXml for the specified data context key
        /// </summary>
        public static XElement GetControlMapOverrideNode(NavigationParams navigationParams, string dataContextKey)
        {
            // A null or empty key behaves like the overload without a key and selects the first
            // ControlMapOverrides element.
            return _GetControlMapOverrideNode(navigationParams, dataContextKey);
        }

        /// <summary>
        /// Get the control map override node from the NavigationParams.ConfigXml with a lookup by dataContext
        /// </summary>
        private static XElement _GetControlMapOverrideNode(NavigationParams navigationParams, string dataContextKey)
        {
            // select control map override node from navigationParams.ConfigXml
            XElement controlMapOverside = null;
            // Returns null when the screen has no config xml or no matching override element, so
            // callers must handle null.
            if (navigationParams.ConfigXml != null)
            {
                // The key is placed inside a single-quoted XPath attribute test, so a key
                // containing a single quote produces an invalid expression.
                if (string.IsNullOrEmpty(dataContextKey))
                    controlMapOverside = navigationParams.ConfigXml.XPathSelectElement("ControlMapOverrides");
                else
                    controlMapOverside = navigationParams.ConfigXml.XPathSelectElement("ControlMapOverrides[@DataContextKey='" + dataContextKey + "']");
            }

            return controlMapOverside;
        }

        /// <summary>
        /// Get the control map overrides defined in the specified config xml
        /// </summary>
        public static List<ControlMap> GetControlMapOverrides(XElement configXml)
        {
            // Never returns null. An absent config yields an empty list.
            return _GetControlMapOverrideNode(configXml, null);
        }

        /// <summary>
        /// Get the control map overrides defined in the specified config xml for the specified data context key
        /// </summary>
        public static List<ControlMap> GetControlMapOverrides(XElement configXml, string dataContextKey)
        {
            // A null or empty key falls back to the first ControlMapOverrides element, as in the
            // overload without a key.
            return _GetControlMapOverrideNode(configXml, dataContextKey);
        }

        /// <summary>
        /// Get the control map overrides from the config xml with a lookup by dataContext
        /// </summary>
        private static List<ControlMap> _GetControlMapOverrideNode(XElement configXml, string dataContextKey)
        {
            // select control map override node from configXml
            List<ControlMap> list = null;
            // With no config xml an empty list is returned instead of null, so callers can always
            // enumerate the result.
            if (configXml != null)
            {
                XElement node = null;
                // Only the first matching ControlMapOverrides element is read. Further elements
                // with the same key are ignored.
                if (string.IsNullOrEmpty(dataContextKey))
                    node = configXml.XPathSelectElement("ControlMapOverrides");
                else
                    node = configXml.XPathSelectElement("ControlMapOverrides[@DataContextKey='" + dataContextKey + "']");

                // Every map read here is tagged as coming from the app screen context. ToList
                // returns an empty list when no override node was found.
                list = ToList(ControlMapSource.AppScreenContext, node);
            }
            else
            {
                list = new List<ControlMap>();
            }

            return list;
        }

        /// <summary>
        /// Converts the control maps under a node to a list
        /// </summary>
        /// <param name="source">control map source</param>
        /// <param name="parentNode">parent node of ControlMaps and/or Control Map Groups</param>
        /// <returns>The list of ControlMaps</returns>
        private static List<ControlMap> ToList(ControlMapSource source, XElement parentNode)
        {
            // The list is ordered with all grouped maps first, in document order by group,
            // followed by the ungrouped maps.
            var list = new List<ControlMap>();

            // A missing parent node yields an empty list rather than null.
            if (parentNode != null)
            {
                // iterate through the control map groups
                foreach (XElement cmgNode in parentNode.SelectNodesMultiPath("ControlMapGroup|controlMapGroup"))
                {
                    // convert the context map group XElement to a ControlMapGroup object
                    var cmg = new ControlMapGroup(cmgNode);

                    // select the control map nodes on the group 
                    foreach (XElement node in cmgNode.SelectNodesMultiPath("ControlMap|controlMap"))
                    {
                        // convert the context map XElement to a ControlMap object
                        var cm = new ControlMap(source, null, cmg, node, 0, UiContext.ScreenControlMapManager);
                        // Each map keeps a reference to its group, so maps from the same group
                        // share one ControlMapGroup instance.
                        list.Add(cm);
                    }
                }

                // select the control map nodes not on a control map group 
                foreach (XElement node in parentNode.SelectNodesMultiPath("ControlMap|controlMap"))
                {
                    // convert the context map XElement to a ControlMap object
                    var cm = new ControlMap(source, null, null, node, 0, UiContext.ScreenControlMapManager);
                    // These are the direct ControlMap children only. Maps nested inside groups
                    // were already added above, so nothing is added twice.
                    list.Add(cm);
                }
            }

            return list;
        }
    }
}
