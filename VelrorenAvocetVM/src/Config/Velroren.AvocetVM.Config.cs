/*
 * Merges a list of layered VmConfig XML documents into one combined XElement, and offers lookups
 * and typed views over that tree. The combine step copies the last document in the list as the
 * base. It then folds each earlier document in, from back to front, and can stamp merged elements
 * with their layer's name. Afterwards it can copy screen config entries from the screens section
 * to sit beside each screen reference. The lookup helpers find fixed top-level sections (treeRoot,
 * screenConfigs, screens, menuConfig, standardScreenToolbars) by XPath and return null or, when
 * asked, throw VmLogicalException. The typed getters deserialize those sections with
 * XmlSerializer, using overrides built by VmConfigParser for its current format version, and
 * ArgsDef supplies its own overrides and cloning for that scheme.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Velroren.AvocetVM;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.Config
{
#region class VmConfigUtils
    /// <summary>
    /// Holds no state except the CombinedVmConfigDoc property; every method works on the XElement
    /// or document list passed in, or on the config cache for an app id.
    /// </summary>
    public static class VmConfigUtils
    {
        public const string XmlAttributeDeserializationKey = "VmConfigDeserialization";
        public const string XmlAttributeSerializationKey = "VmConfigSerialization";

        /// <summary>
        /// Returns a fixed menuItem element as markup text with single-quoted attributes; it has to
        /// be parsed before it can be placed in an XElement tree.
        /// </summary>
        public static string GetDiagnosticInfoMenuItemNodeXml()
        {

            return "<menuItem id='DiagnosticInfo' type='action' resourceId='Toolbar.DiagnosticInfo' text='Diagnostic Info' imageResource='Icon.DiagnosticInfo' />";
        }


        /// <summary>
        /// Same pattern as the diagnostic item, but the markup also sets displayStyle and platform
        /// attributes.
        /// </summary>
        public static string GetAddContextHelpLinkMenuItemNodeXml()
        {
            return "<menuItem id='AddContextHelpLink' type='action' resourceId='Toolbar.AddContextHelpLink' text='Add Context Help Link' imageResource='Icon.Help' displayStyle='ImageAndText' platform='desktop' />";
        }


        /// <summary>
        /// Returns one LayerName value per document, in list order, read from each document's root
        /// element; a null list gives an empty list rather than null.
        /// </summary>
        public static List<string> GetVmConfigLayerNames(List<KeyValuePair<string, XDocument>> docs)
        {
            List<string> layerNames = new List<string>();
            if (docs != null)
            {
                layerNames =
                    docs.Select(
                        kvp => kvp.Value.Root.SafeAttr("LayerName")).ToList();
            }
            return layerNames;
        }


        /// <summary>
        /// Fixed attribute name that a caller can pass as layerTagName to the three-argument
        /// GetCombinedVmConfigDoc to turn layer tagging on.
        /// </summary>
        public static string DefaultLayerTagName { get { return "LayerTag"; } }    


        /// <summary>
        /// Static and settable, so shared across the process; none of the GetCombinedVmConfigDoc
        /// overloads read it, and each builds a fresh tree on every call.
        /// </summary>
        public static XElement CombinedVmConfigDoc { get; set; }


        //
        // Call this to access VmConfig from anywhere
        //
        public static XElement GetCombinedVmConfigDoc()
        {
            // Uses the current DataConfig.AppId and the vmConfig file group from ConfigCache,
            // resolves screen configs and never tags layers; when that group yields no documents
            // the call throws ConfigurationException.
            return _GetCombinedVmConfigDoc(
                ConfigCache.GetConfigFileDocGroup(DataConfig.AppId, "vmConfig"), true, false, null);
        }


        /// <summary>
        /// Same as the parameterless overload, but for an explicit app id.
        /// </summary>
        public static XElement GetCombinedVmConfigDoc(string appId)
        {
            return _GetCombinedVmConfigDoc(ConfigCache.GetConfigFileDocGroup(appId, "vmConfig"), 
                true, false, null);
        }


        /// <summary>
        /// Lets the caller choose both steps: a null or empty layerTagName turns tagging off, and
        /// doResolveScreenConfigs false skips the screen config copy, so an empty list returns null
        /// instead of throwing.
        /// </summary>
        public static XElement GetCombinedVmConfigDoc(List<KeyValuePair<string, XDocument>> docs, 
                bool doResolveScreenConfigs, string layerTagName)
        {
            var doLayerTagging = !string.IsNullOrEmpty(layerTagName);
            return _GetCombinedVmConfigDoc(docs, doResolveScreenConfigs, doLayerTagging, layerTagName);
        }


        private static XElement _GetCombinedVmConfigDoc(
                List<KeyValuePair<string, XDocument>> docs, bool doResolveScreenConfigs,
                bool doLayerTagging, string layerTagName)
        {
            XElement combinedXConfig = null;
            if (docs != null && docs.Count > 0)
            {
                // Takes the last list entry as the base layer; copying its root with new XElement
                // keeps the caller's document untouched by the tagging below.
                var firstEntry = docs[docs.Count - 1];
                combinedXConfig = new XElement(firstEntry.Value.Root);
                // This base-layer name also gates the child tagging done later, when another
                // document adds a whole new section.
                var layerName = combinedXConfig.SafeAttr("LayerName").GetNullIfEmpty();
                if (doLayerTagging && layerName != null)
                {
                    // Skip the Root node: start with it's children.
                    foreach (var rootChild in combinedXConfig.Elements())
                    {
                        // Base elements are tagged two levels deep, on each top-level section and
                        // each of its direct children; deeper descendants get no tag.
                        rootChild.SetAttributeValue(layerTagName, layerName);
                        foreach (var child in rootChild.Elements())
                        {
                            child.SetAttributeValue(layerTagName, layerName);
                        }
                    }
                }

                // For each of the remaining documents...
                for (var i = docs.Count - 2; i >= 0; i--)
                {
                    // Walks from the second-to-last entry down to index 0, so lower indexes are
                    // merged later and can only fill gaps left by higher ones.
                    firstEntry = docs[i];
                    var doc = firstEntry.Value;
                    // Each later layer supplies its own name for tags; a document without a
                    // LayerName adds no tags even when tagging is on.
                    var thisLayerName = doc.Root.SafeAttr("LayerName").GetNullIfEmpty();
                    // ... for each element at the root level of the next VmConfig document.

                    foreach (var e in doc.Root.Elements())
                    {
                        var eName = e.GetLocalName();
                        if (doLayerTagging && thisLayerName != null)
                        {
                            // This writes to an element of the caller's input document, not to a
                            // copy, so the tag stays on the passed-in XDocument after the call;
                            // the copies made below carry it too.
                            e.SetAttributeValue(layerTagName, thisLayerName);
                        }

                        // Tree containers are not merged child by child: a later layer's tree is
                        // added only when no tree with the same name and ComponentId exists yet,
                        // otherwise it is ignored as a whole.
                        if (eName == "treeRoot" || eName == "ComponentTreeContainer")
                        {
                            // There will be multiple roots, one for each tree.
                            string componentId = e.SafeAttr("ComponentId");
                            XElement eOrig;
                            if (!string.IsNullOrEmpty(componentId))
                            {
                                // With a ComponentId the match needs both the element name and
                                // that attribute value, e.g. treeRoot[@ComponentId='main'];
                                // XPathSelectElement returns the first match or null.
                                eOrig = combinedXConfig.XPathSelectElement(string.Format("{0}[@ComponentId='{1}']", eName, componentId));
                            }
                            else
                            {
                                // Without a ComponentId, any existing top-level element of that
                                // name counts as a match, even one that carries a ComponentId.
                                eOrig = combinedXConfig.XPathSelectElement(eName);
                            }
                            if (eOrig == null)
                            {
                                // A copy is added, so later changes to the combined tree do not
                                // reach the input document.
                                combinedXConfig.Add(new XElement(e));
                            }
                        }
                        else
                        {
                            // All other top-level sections use the same match on name plus
                            // optional ComponentId, but a found section is merged one level deep
                            // instead of skipped.
                            string componentId = e.SafeAttr("ComponentId");
                            XElement eOrig;
                            if (!string.IsNullOrEmpty(componentId))
                            {
                                eOrig = combinedXConfig.XPathSelectElement(string.Format("{0}[@ComponentId='{1}']", eName, componentId));
                            }
                            else
                            {
                                eOrig = combinedXConfig.XPathSelectElement(eName);
                            }
                            if (eOrig == null)
                            {
                                // Children of a section added whole are tagged with this
                                // document's layer name, but only when the base document had a
                                // layer name.
                                if (doLayerTagging && layerName != null)
                                {
                                    foreach (var child in e.Elements())
                                    {
                                        child.SetAttributeValue(layerTagName, thisLayerName);
                                    }
                                }
                                combinedXConfig.Add(new XElement(e));
                            }
                            else
                            {
                                // ... and for these root elements, for each of their children
                                // NOTE: just one level down, not recursing.
                                foreach (XElement e2 in e.Elements())
                                {
                                    var e2Name = e2.GetLocalName();
                                    var e2Name2 = "id";
                                    // Children are matched by id, except screenLinkToolbar and
                                    // toolbarSet children, which are matched by their type
                                    // attribute. For example, a screenLinkToolbar type='Order' in
                                    // an earlier layer is skipped when the base already has
                                    // screenLinkToolbar type='Order'.
                                    if (e2Name == "screenLinkToolbar" || e2Name == "toolbarSet")
                                    {
                                        e2Name2 = "type";
                                    }
                                    var idVal = e2.SafeAttr(e2Name2);
                                    if (!string.IsNullOrEmpty(idVal))
                                    {
                                        // ... if a child element with the same id isn't found in this final doc ...
                                        var sel = string.Format("{0}[@{1}='{2}']", e2Name, e2Name2, idVal);
                                        // Only direct children of the existing section are
                                        // searched, so a same-keyed element deeper in the tree
                                        // does not block the add.
                                        if (eOrig.XPathSelectElement(sel) == null)
                                        {
                                            // ... then add it, with full duplicates.
                                            if (doLayerTagging && thisLayerName != null)
                                            {
                                                e2.SetAttributeValue(layerTagName, thisLayerName);
                                            }
                                            eOrig.Add(new XElement(e2));
                                        }
                                    }
                                    else
                                    {
                                        if (doLayerTagging && thisLayerName != null)
                                        {
                                            // An unkeyed child cannot be matched, so every layer's
                                            // copy is appended, and the same element in several
                                            // layers shows up several times.
                                            e2.SetAttributeValue(layerTagName, thisLayerName);
                                        }
                                        // If there's no id then always add it.
                                        eOrig.Add(new XElement(e2));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Screen config resolution runs after all layers are merged, so screen references from
            // any layer can pick up screen definitions from any other layer.
            if (doResolveScreenConfigs)
            {
                // If the standard config is disabled we won't have a vmConfig to resolve, and screens should be empty
                if (combinedXConfig == null)
                {
                    throw new ConfigurationException("Failed to load screens. Either current AppConfig or base AppConfig should have VmConfig specified.");
                }
                // Looked up once and shared by both passes below; every screen reference is
                // resolved against this merged screens section.
                var screensNode = combinedXConfig.XPathSelectElement("screens");
                // Go through all type screens
                foreach (var typeScreenScreen in combinedXConfig.XPathSelectElements("//screenConfigs/screenConfig/screen"))
                {
                    // The first pass covers screen elements directly under each screenConfig; a
                    // path starting with // searches from the top of the combined tree, not only
                    // its top-level children.
                    _ResolveScreensConfigNodesForScreen(screensNode, typeScreenScreen);
                }
                // And continue searching further down
                foreach (var typeScreenScreen in combinedXConfig.XPathSelectElements("//screenConfigs/screenConfig/typeScreen/config/screen"))
                {
                    // The second pass covers screen elements nested under typeScreen/config inside
                    // each screenConfig.
                    _ResolveScreensConfigNodesForScreen(screensNode, typeScreenScreen);
                }
            }

            return combinedXConfig;
        }


        /// <summary>
        /// Act upon the given screenConfigScreenNode node to add the config data elements as direct children of the iterated node
        /// </summary>
        /// <param name="screensNode"></param>
        /// <param name="screenConfigScreenNode"></param>
        private static void _ResolveScreensConfigNodesForScreen(XElement screensNode, XElement screenConfigScreenNode)
        {
            try
            {
                // The reference element's text is the screen id: for <screen>s1</screen> this
                // looks for screens/screen[@id='s1']/screenConfig and takes its child elements.
                var configXpath = "./screen[@id = '" + screenConfigScreenNode.Value + "']/screenConfig";
                var screenConfigXpathResult = screensNode.XPathSelectElement(configXpath);
                // If the screen defined by the type screen config does not exist, bail out
                // Otherwise our debug logs would get filled with exceptions for screens we don't use
                if (screenConfigXpathResult != null)
                {
                    // Add the screen config entries as siblings right after the type screen node
                    foreach (var screenConfigEntry in screenConfigXpathResult.Elements())
                    {
                        // Each copy goes directly after the reference node, so entries a, b, c end
                        // up as screen, c, b, a; the source screen definition is left as it is.
                        screenConfigScreenNode.AddAfterSelf(new XElement(screenConfigEntry));
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// GetNodesRecursive
        /// </summary>
        public static IEnumerable<XElement> GetNodesRecursive(XElement vmConfig)
        {
            // Yields every node element at any depth under each top-level treeRoot element of
            // vmConfig, including nested nodes.
            return vmConfig.XPathSelectElements("treeRoot//node");
        }


        /// <summary>
        /// GetTreeNode
        /// </summary>
        public static XElement GetTreeNode(this XElement vmConfig, string treeNodeId)
        {
            XElement result = null;
            if (vmConfig != null && !string.IsNullOrEmpty(treeNodeId))
            {
                // Searches all treeRoot elements for a node with the given id at any depth and
                // returns the first in document order; a null config or empty id returns null
                // without searching.
                var xpath = "treeRoot//node[@id='" + treeNodeId + "']";
                result = vmConfig.XPathSelectElement(xpath);
            }
            return result;
        }


        /// <summary>
        /// GetMainTreeNode
        /// </summary>
        public static XElement GetMainTreeNode(XElement vmConfig, bool doThrowOnMissing)
        {
            // Returns null for a null config, whatever the flag; only a present config without a
            // top-level treeRoot can throw, and only when doThrowOnMissing is true.
            XElement mainTreeNode = null;
            if (vmConfig != null)
            {
                var treeRootNode = vmConfig.XPathSelectElement("treeRoot");
                if (treeRootNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find the treeRoot node in the config document."));
                        throw ex;
                    }
                }
                else
                {
                    mainTreeNode = treeRootNode;
                }
            }
            return mainTreeNode;
        }


        /// <summary>
        /// GetScreenConfigContainerNode
        /// </summary>
        public static XElement GetScreenConfigContainerNode(XElement vmConfig, bool doThrowOnMissing)
        {
            // Follows the same null and throw rules as GetMainTreeNode, applied to the top-level
            // screenConfigs element.
            XElement screenConfigContainerNode = null;
            if (vmConfig != null)
            {
                var mainScreenConfigsNode = vmConfig.XPathSelectElement("screenConfigs");
                if (mainScreenConfigsNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find screenConfig (screenConfigs) container node."));
                        throw ex;
                    }
                }
                else
                {
                    screenConfigContainerNode = mainScreenConfigsNode;
                }
            }
            return screenConfigContainerNode;
        }


        /// <summary>
        /// GetScreenConfigNode
        /// </summary>
        public static XElement GetScreenConfigNode(this XElement vmConfig, string screenConfigId, bool doThrowOnMissing)
        {
            XElement screenConfigNode = null;
            if (vmConfig != null)
            {
                // The id is matched on the screenConfig's id attribute, e.g. 'orders' selects
                // screenConfigs/screenConfig[@id='orders']; the first match in document order
                // wins.
                var iScreenConfigNode = vmConfig.XPathSelectElement("screenConfigs/screenConfig[@id='" + screenConfigId + "']");
                if (iScreenConfigNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find screenConfig ID: {0} in the config document.", screenConfigId));
                        throw ex;
                    }
                }
                else
                {
                    screenConfigNode = iScreenConfigNode;
                }
            }
            return screenConfigNode;
        }


        /// <summary>
        /// Looks up the same top-level screenConfigs element as GetScreenConfigContainerNode, with
        /// its own exception message.
        /// </summary>
        private static XElement _GetMainScreenConfigsNode(XElement vmConfig, bool doThrowOnMissing)
        {
            XElement mainScreenConfigsNode = null;
            if (vmConfig != null)
            {
                var screenConfigsNode = vmConfig.XPathSelectElement("screenConfigs");
                if (screenConfigsNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find screenConfigs node in the config document."));
                        throw ex;
                    }
                }
                else
                {
                    mainScreenConfigsNode = screenConfigsNode;
                }
            }
            return mainScreenConfigsNode;
        }


        /// <summary>
        /// GetScreenNode
        /// </summary>
        public static XElement GetScreenNode(XElement vmConfig, string screenId, bool doThrowOnMissing)
        {
            return _GetScreenNode(vmConfig, screenId, doThrowOnMissing);
        }


        /// <summary>
        /// _GetScreenNode
        /// </summary>
        private static XElement _GetScreenNode(XElement vmConfig, string screenId, bool doThrowOnMissing)
        {
            XElement screenNode = null;
            if (vmConfig != null)
            {
                // With doThrowOnMissing, a missing screens section throws here before the screen
                // id is searched; without it, a missing section gives null, the same as a missing
                // screen.
                XElement screensNode = _GetMainScreensNode(vmConfig, doThrowOnMissing);
                if (screensNode != null)
                {
                    screenNode = screensNode.XPathSelectElement("screen[@id='" + screenId + "']");
                    if (screenNode == null && doThrowOnMissing)
                    {
                        throw new VmLogicalException(string.Format("Could not find the screen node: {0}.", screenId));
                    }
                }
            }
            return screenNode;
        }


        /// <summary>
        /// GetMainScreensNodeSafe
        /// </summary>
        public static XElement GetMainScreensNodeSafe(XElement vmConfig)
        {
            return _GetMainScreensNode(vmConfig, false);
        }


        /// <summary>
        /// Shared lookup for the top-level screens section, used by the screen lookups,
        /// GetMainScreensNodeSafe and the screen container deserialization.
        /// </summary>
        private static XElement _GetMainScreensNode(XElement vmConfig, bool doThrowOnMissing)
        {
            XElement screensNode = null;
            if (vmConfig != null)
            {
                var iScreensNode = vmConfig.XPathSelectElement("screens");
                if (iScreensNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find screens/ in the config document."));
                        throw ex;
                    }
                }
                else
                {
                    screensNode = iScreensNode;
                }
            }
            return screensNode;
        }


        /// <summary>
        /// Find all screens with a given type
        /// </summary>
        /// <param name="vmConfig">The full VmConfig XML</param>
        /// <param name="type">The type of screens to find</param>
        /// <param name="doThrowOnMissing">Exception if no screens could be found</param>
        public static IEnumerable<XElement> GetScreenNodesFromType(XElement vmConfig, string type, bool doThrowOnMissing)
        {
            IEnumerable<XElement> screensNodes = null;
            if (vmConfig != null)
            {
                XElement screensNode = _GetMainScreensNode(vmConfig, doThrowOnMissing);
                if (screensNode != null)
                {
                    // The predicate tests a child element named type, not an attribute:
                    // screen[type='list'] matches <screen><type>list</type></screen>, and no match
                    // yields an empty sequence.
                    screensNodes = screensNode.XPathSelectElements("screen[type='" + type + "']");
                    if (screensNodes == null && doThrowOnMissing)
                    {
                        throw new VmLogicalException(string.Format("Could not find the screen node: {0}.", type));
                    }
                }
            }
            return screensNodes;
        }


        /// <summary>
        /// GetScreenLinkToolbarNodeSafe
        /// </summary>
        public static XElement GetScreenLinkToolbarNodeSafe(XElement vmConfig, string screenLinkToolbarId)
        {
            XElement screenLinkToolbar = null;
            if (vmConfig != null)
            {
                // The toolbar id is matched against the screenLinkToolbar's type attribute, not an
                // id attribute, under the top-level menuConfig; a null config returns null.
                var xpath = string.Format("menuConfig/screenLinkToolbar[@type='{0}']", screenLinkToolbarId);
                screenLinkToolbar = vmConfig.XPathSelectElement(xpath);
            }
            return screenLinkToolbar;
        }


        /// <summary>
        /// GetSubTypeFilteredScreenLinkToolbarNode
        /// </summary>
        public static XElement GetSubTypeFilteredScreenLinkToolbarNode(string typeName, IEnumerable<string> subTypeIds,
              XElement screenLinkToolbarNode)
        {
            XElement slTbNode = null;
            if (screenLinkToolbarNode != null)
            {
                // Filters a deep copy, so the toolbar stored in the config tree keeps all its
                // items for other sub types.
                slTbNode = new XElement(screenLinkToolbarNode);
                _GetSubTypeFilteredScreenLinkToolbarHelper(typeName, subTypeIds, slTbNode);
            }
            return slTbNode;
        }


        /// <summary>
        /// _GetSubTypeFilteredScreenLinkToolbarHelper
        /// </summary>
        private static void _GetSubTypeFilteredScreenLinkToolbarHelper(string typeName, IEnumerable<string> subTypeIds,
              XElement node)
        {
            // Walks the tree depth first and removes any menuItem whose IncludeSubType
            // restrictions do not match; elements with other names are never removed, but their
            // children are visited.
            var removedThisOne = false;
            // A null or empty typeName disables all filtering, so the copy comes back whole.
            if (!string.IsNullOrEmpty(typeName) && node != null && node.Name == "menuItem")
            {
                var addItem = true;
                var subTypeNodes = node.XPathSelectElements("SubTypeRestrictions/IncludeSubType").ToList();
                // A menuItem without restrictions is kept; one with restrictions is kept only when
                // at least one of them matches.
                if (subTypeNodes.Count > 0)
                {
                    addItem = false;
                    foreach (var subTypeNode in subTypeNodes)
                    {
                        var nodeTypeName = subTypeNode.SafeAttr("TypeName", string.Empty);
                        var nodeSubTypeId = subTypeNode.SafeAttr("SubTypeId", string.Empty);
                        // A restriction with no SubTypeId matches on TypeName alone, while one
                        // with a SubTypeId needs both the TypeName and membership in subTypeIds;
                        // comparisons are case sensitive. With typeName 'Order' and subTypeIds
                        // {'A'}, TypeName='Order' without SubTypeId matches, TypeName='Order'
                        // SubTypeId='B' does not, and TypeName='Quote' SubTypeId='A' does not.
                        if (string.IsNullOrEmpty(nodeSubTypeId))
                        {
                            if (!string.Equals(typeName, nodeTypeName)) // If the type name does NOT equal the TypeName attr ...
                            {
                                continue; // ... then check the next restriction.
                            }
                            else
                            {
                                addItem = true;
                                break;
                            }
                        }
                        else if (string.Equals(typeName, nodeTypeName) && subTypeIds.Contains(nodeSubTypeId))
                        {
                            addItem = true;
                            break;
                        }
                    }
                }
                if (!addItem)
                {
                    // Removing the item drops its whole subtree, so items nested inside it are not
                    // visited.
                    node.Remove();
                    removedThisOne = true;
                }
            }
            if (node != null && !removedThisOne)
            {
                var elArr = node.Elements().ToList(); // ... This creates a snapshot to iterate since we are modifying.
                foreach (var itemNode in elArr)
                {
                    _GetSubTypeFilteredScreenLinkToolbarHelper(typeName, subTypeIds, itemNode);
                }
            }
        }


        /// <summary>
        /// If given a valid ScreenLinkToolbar node, return a deserialized ScreenLinkToolbarDef from it.
        /// </summary>
        /// <param name="screenLinkToolbarNode">Node to deserialize into a ScreenLinkToolbarDef. Requires a type attribute and first child toolbar node.</param>
        /// <returns></returns>
        public static VmConfig.ScreenLinkToolbarDef GetScreenLinkToolbarDef(XElement screenLinkToolbarNode)
        {
            return _GetScreenLinkToolbarDef(screenLinkToolbarNode);
        }


        private static VmConfig.ScreenLinkToolbarDef _GetScreenLinkToolbarDef(XElement screenLinkToolbarNode)
        {
            VmConfig.ScreenLinkToolbarDef screenLinkToolbar = null;
            if (screenLinkToolbarNode != null)
            {
                // We are only encapsulating id and a list of ToolbarItem Id attribs for now.
                var slTbId = screenLinkToolbarNode.SafeAttr("type", null);
                // Both the type attribute and the id of the first toolbar child must be non-empty,
                // otherwise the method returns null.
                var slTbBarId = screenLinkToolbarNode.XPathSelectElement("toolbar").SafeAttr("id");
                if (!string.IsNullOrEmpty(slTbId) && !string.IsNullOrEmpty(slTbBarId))
                {
                    screenLinkToolbar = new VmConfig.ScreenLinkToolbarDef { Id = slTbId };
                    screenLinkToolbar.Toolbar = new VmConfig.ToolbarDef { Id = slTbBarId };
                    foreach (var item in screenLinkToolbarNode.XPathSelectElements("toolbar/menuItem"))
                    {
                        var id = item.SafeAttr("id");
                        var itemTagType = item.XPathSelectElement("tag/action/type");
                        var itemTagConfig = item.XPathSelectElement("tag/action/config/screenConfig");
                        // Keeps only items whose tag/action/type text is SCREEN_LINK and whose
                        // tag/action/config/screenConfig text is non-empty, and records only their
                        // id; other items are skipped without error.
                        if (!string.IsNullOrEmpty(id) &&
                            itemTagType != null && itemTagType.Value == "SCREEN_LINK" &&
                            itemTagConfig != null && !string.IsNullOrEmpty(itemTagConfig.Value))
                        {
                            var newToolbarItemDef = new VmConfig.ToolbarItemDef { Id = id };
                            screenLinkToolbar.Toolbar.ToolbarItems.Add(newToolbarItemDef);
                        }
                    }
                }
            }
            return screenLinkToolbar;
        }


        /// <summary>
        /// Returns the top-level menuConfig element or null, and does not throw when the section is
        /// missing.
        /// </summary>
        public static XElement GetMenuConfigNodeSafe(this XElement vmConfig)
        {
            return _GetMenuConfigNode(vmConfig, false);
        }


        private static XElement _GetMenuConfigNode(XElement vmConfig, bool doThrowOnMissing)
        {
            XElement menuConfigNode = null;
            if (vmConfig != null)
            {
                var iMenuConfigNode = vmConfig.XPathSelectElement("menuConfig");
                if (iMenuConfigNode == null)
                {
                    if (doThrowOnMissing)
                    {
                        var ex = new VmLogicalException(string.Format("Could not find menuConfig node in the config document."));
                        throw ex;
                    }
                }
                else
                {
                    menuConfigNode = iMenuConfigNode;
                }
            }
            return menuConfigNode;
        }


        public static VmConfig.ToolbarSetContainerDef GetStandardToolbarSetContainerDefSafe(this XElement vmConfig)
        {
            return _GetStandardToolbarSetContainerDef(vmConfig, false);
        }


        private static VmConfig.ToolbarSetContainerDef _GetStandardToolbarSetContainerDef(XElement vmConfig, bool doThrowOnMissing)
        {
            VmConfig.ToolbarSetContainerDef stdToolbarSetContainer = null;
            if (vmConfig != null)
            {
                // A missing standardScreenToolbars section, or a null config, yields null.
                var xStdToolbarSetContainer = vmConfig.XPathSelectElement("standardScreenToolbars");
                if (xStdToolbarSetContainer != null)
                {
                    // The root name override uses the node's own name ("standardScreenToolbars").
                    var xmlAttrOverrides = new XmlAttributeOverrides();
                    // The root override names the expected root after the node's own local name so
                    // XmlSerializer accepts it; the parser then adds its overrides for its current
                    // format version with isSerializing false.
                    XUtils.AppendRootAttributeOverride(xmlAttrOverrides, typeof(VmConfig.ToolbarSetContainerDef),
                           xStdToolbarSetContainer.Name.LocalName);
                    var vmConfigParser = new VmConfig.VmConfigParser();
                    vmConfigParser.PopulateXmlAttributeOverrides(xmlAttrOverrides, vmConfigParser.CurrentFormatVersion, false);
                    // ScreenConfigContainerDef adds its own overrides to the same set before the
                    // single Deserialize call.
                    VmConfig.ScreenConfigContainerDef.AppendXmlAttributeOverrides(xmlAttrOverrides,
                           vmConfigParser.CurrentFormatVersion, false);

                    stdToolbarSetContainer = XUtils.Deserialize<VmConfig.ToolbarSetContainerDef>(xStdToolbarSetContainer, xmlAttrOverrides);
                }
            }
            return stdToolbarSetContainer;
        }


        public static VmConfig.ScreenContainerDef GetScreenContainerDef(this XElement vmConfig)
        {
            return _GetScreenContainerDef(vmConfig, false);
        }


        private static VmConfig.ScreenContainerDef _GetScreenContainerDef(XElement vmConfig, bool doThrowOnMissing)
        {
            VmConfig.ScreenContainerDef screenContainer = null;
            // A missing screens section or a null config gives null; the only caller here passes
            // false, so nothing throws for a missing section.
            var xScreenContainer = _GetMainScreensNode(vmConfig, doThrowOnMissing);
            if (xScreenContainer != null)
            {
                // The node name is set to "screens" so it uses the expected default.
                var screenContainerXmlAttrOverrides = new XmlAttributeOverrides();
                XUtils.AppendRootAttributeOverride(screenContainerXmlAttrOverrides, typeof(VmConfig.ScreenContainerDef),
                       xScreenContainer.Name.LocalName);
                var vmConfigParser = new VmConfig.VmConfigParser();
                vmConfigParser.PopulateXmlAttributeOverrides(screenContainerXmlAttrOverrides, vmConfigParser.CurrentFormatVersion, false);

                screenContainer = XUtils.Deserialize<VmConfig.ScreenContainerDef>(xScreenContainer, screenContainerXmlAttrOverrides);
            }
            return screenContainer;
        }


        public static VmConfig.ScreenConfigContainerDef GetScreenConfigContainerDef(this XElement vmConfig)
        {
            VmConfig.ScreenConfigContainerDef screenConfigContainer = null;
            // Same deserialization recipe as the standard toolbars: a root override from the node
            // name, parser overrides for the current format version, then the container type's own
            // overrides.
            var xScreenConfigContainer = _GetMainScreenConfigsNode(vmConfig, false);
            if (xScreenConfigContainer != null)
            {
                var screenConfigContainerXmlAttrOverrides = new XmlAttributeOverrides();
                XUtils.AppendRootAttributeOverride(screenConfigContainerXmlAttrOverrides, typeof(VmConfig.ScreenConfigContainerDef),
                       xScreenConfigContainer.Name.LocalName);
                var vmConfigParser = new VmConfig.VmConfigParser();
                vmConfigParser.PopulateXmlAttributeOverrides(screenConfigContainerXmlAttrOverrides, vmConfigParser.CurrentFormatVersion, false);
                VmConfig.ScreenConfigContainerDef.AppendXmlAttributeOverrides(screenConfigContainerXmlAttrOverrides,
                       vmConfigParser.CurrentFormatVersion, false);

                screenConfigContainer = XUtils.Deserialize<VmConfig.ScreenConfigContainerDef>(xScreenConfigContainer, screenConfigContainerXmlAttrOverrides);
            }
            return screenConfigContainer;
        }


        public static HashSet<string> GetReferencedScreenConfigIds(this XElement vmConfig)
        {
            return _GetReferencedScreenConfigIds(vmConfig, false);
        }


        private static HashSet<string> _GetReferencedScreenConfigIds(XElement vmConfig, bool doThrowOnMissing)
        {
            // Collects the text of every screenConfig reference into a set, so repeated ids
            // collapse to one entry and order is not kept; empty references are ignored.
            var referencedScreenConfigIds = new HashSet<string>();
            // With doThrowOnMissing false, as from GetReferencedScreenConfigIds, a missing
            // treeRoot or menuConfig just leaves that source out.
            var tpnode = GetMainTreeNode(vmConfig, doThrowOnMissing);
            _GetMainScreenConfigsNode(vmConfig, doThrowOnMissing);
            var smcnode = _GetMenuConfigNode(vmConfig, doThrowOnMissing);

            // Get everything that might contain a <screenConfig> element.
            var screenConfigSources = new List<IEnumerable<XElement>>();
            if (tpnode != null)
            {
                // Tree references are taken only from each node's own
                // config/screenConfigs/screenConfig children, at any node depth under the first
                // top-level treeRoot.
                foreach (var treeNode in tpnode.XPathSelectElements(".//node"))
                {
                    var screenConfigs = treeNode.XPathSelectElements("config/screenConfigs/screenConfig");
                    if (screenConfigs != null) { screenConfigSources.Add(screenConfigs); }
                }
            }
            if (smcnode != null)
            {
                // Menu references are any screenConfig element at any depth below menuConfig, e.g.
                // inside a menuItem's tag/action/config.
                var treeScreenConfigs = smcnode.XPathSelectElements(".//screenConfig");
                if (treeScreenConfigs != null) { screenConfigSources.Add(treeScreenConfigs); }
            }
            foreach (var screenConfigSource in screenConfigSources)
            {
                foreach (var screenConfig in screenConfigSource)
                {
                    // XElement.Value joins all descendant text, so a screenConfig that holds child
                    // elements yields their combined text as its id.
                    var screenConfigId = screenConfig.Value;
                    if (!string.IsNullOrEmpty(screenConfigId)) { referencedScreenConfigIds.Add(screenConfigId); }
                }
            }
            return referencedScreenConfigIds;
        }
    }
#endregion


#region class VmConfigMainIdNodeName
    /// <summary>
    /// Fixed names of top-level VmConfig sections, spelled and cased as they appear in the XML.
    /// </summary>
    public static class VmConfigMainIdNodeName
    {
        public const string DefaultNavigatorOverrides = "defaultNavigatorOverrides";
        public const string ItemCreateWizards = "ItemCreateWizards";
        public const string ItemTemplates = "itemTemplates";
        public const string MenuConfig = "menuConfig";
        public const string ScreenConfigs = "screenConfigs";
        public const string TreeRoot = "treeRoot";


        public static string[] GetNames()
        {
            // Returns a new array of all six names on each call, so callers may change it freely;
            // the order differs from the declaration order.
            return new string[] { MenuConfig, ScreenConfigs, TreeRoot, ItemCreateWizards,
                   DefaultNavigatorOverrides, ItemTemplates };
        }
    }
#endregion


#region class NamespaceDoc
    internal class NamespaceDoc
    {
        public NamespaceDoc()
        {
        }
    }
#endregion
}


namespace Velroren.AvocetVM.Config.VmConfig
{
#region class ArgsDef
    /// <summary>
    /// Key/value argument entry whose XML mapping comes from AppendXmlAttributeOverrides rather
    /// than from attributes on its members.
    /// </summary>
    public class ArgsDef : IXmlCloneable<ArgsDef>
    {
        private string _key;
        private ArgsValueDef _value;

        public ArgsDef()
        {
        }


        public string Key
        {
            [DebuggerStepThrough]
            get { return _key; }
            [DebuggerStepThrough]
            set { _key = value; }
        }


        public ArgsValueDef Value
        {
            [DebuggerStepThrough]
            get { return _value; }
            [DebuggerStepThrough]
            set { _value = value; }
        }


        /// <summary>
        /// Key is always copied, but Value is cloned only when deep is true, so a shallow clone has
        /// a null Value rather than sharing the original's.
        /// </summary>
        public ArgsDef XmlClone(bool deep)
        {
            var clone = new ArgsDef { _key = _key };
            if (deep)
            {
                // Reached only in the deep branch, so the flag passed on here is always true.
                clone._value = DeepCloneableUtils.GetXmlCloneSafe<ArgsValueDef>(_value, deep);
            }
            return clone;
        }


        /// <summary>
        /// Registers ArgsValueDef's mappings first, then maps Key through the attribute override
        /// helper and Value through the element override helper, each under its own name; returns
        /// the same xao so calls can be chained.
        /// </summary>
        public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao,
              Version formatVersion, bool isSerializing)
        {
            ArgsValueDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
            var t = typeof(ArgsDef);
            XUtils.AppendAttributeAttributeOverride(xao, t, "Key", "Key");
            XUtils.AppendElementAttributeOverride(xao, t, "Value", "Value");
            return xao;
        }
    }
#endregion
}
