/*
 * Reads the AutoGenerate flag of the control-map entry for one property from the override node of
 * a navigation. Element and attribute names are matched in both capitalised and lower-case forms
 * through XPath alternation.
 */
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.UI;
using Velroren.AvocetVM.Config;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using System;
using System.Linq;
using System.Xml.Linq;

namespace MobileClientObjectsShared.Utilities
{
    public static class ControlMapHelper
    {
        private const string ControlMapXPathExpression = "ControlMap|controlMap";
        private const String AutoGenerate = "@AutoGenerate|@autoGenerate";

        public static bool GetAutoGenerateAttribute(NavigationParams navigationParams, string controlMapProperty)
        {
            bool autoGenerate = false;

            // Picks the first ControlMap node whose Property attribute equals controlMapProperty
            // exactly, with case counting. Later nodes with the same property are ignored, and
            // nodes without the attribute are skipped.
            XElement matchingControlMapNode = XUtils.SelectNodesMultiPath(ControlMapUtils.GetControlMapOverrideNode(navigationParams), ControlMapXPathExpression)
                                                    .Select((node) =>
                                                    {
                                                        var nodePropertyValue = XUtils.SafeXPathAttr(node, "@Property|@property");
                                                        return new
                                                        {
                                                            node,
                                                            property = nodePropertyValue
                                                        };
                                                    })
                                                    .Where((a) => !string.IsNullOrEmpty(a.property) && a.property.Equals(controlMapProperty))
                                                    .Select(a => a.node)
                                                    .FirstOrDefault();

            // When no node matches, the result stays false; false is also passed as the fallback
            // value to SafeXPathBool.
            if (matchingControlMapNode != null)
            {
                autoGenerate = XUtils.SafeXPathBool(matchingControlMapNode, AutoGenerate, autoGenerate);
            }

            return autoGenerate;
        }
    }
}
