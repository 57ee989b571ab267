/*
 * Resolves per-profile item link chains and builds, trims and fills the XML security
 * configuration. Profile chains are parsed from the combined SecurityProfileConfig XML, checked
 * against the SECURITY_PROFILE code list, and cached in a static dictionary shared by all threads
 * under a reader-writer lock. Security documents travel as a two-entry name/value list whose first
 * entry holds the document. Attributes c, r, u and d on security nodes are compared with the
 * securityRoot defaultPolicy, and are either filled in where missing or stripped where they equal
 * it. ConfigureDefaultReadOnlySysRole ties these together: it loads the cached document, appends a
 * read-only sysRole built from VM config screens, item types, row statuses, properties and toolbar
 * items, strips default-valued entries and saves the result.
 */
namespace Velroren.AvocetVM.Config
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using System.Xml.Serialization;
    using Velroren.AvocetVM.Config.VmConfig;
    using Velroren.AvocetVM.Data;
    using Velroren.AvocetVM.Data.ColRef;
    using Velroren.AvocetVM.ItemCore;
    using Velroren.AvocetVM.Enums.Security;
    using Velroren.AvocetVM.Resources;
    using Velroren.AvocetVM.Security;
    using Velroren.AvocetVM.Threading;
    using Velroren.AvocetVM.Utilities;

    /// <summary>
    /// Holds only static members, and the private constructor blocks instances, so all state lives
    /// in the static cache and lock below.
    /// </summary>
    public class SecurityConfigUtils
    {
        private SecurityConfigUtils()
        {
        }

        /// <summary>
        /// Cache of resolved chains keyed by profile name, filled lazily by
        /// GetSecurityProfileItemLinkChain and never cleared here, so a chain stays for the life of
        /// the process once found. Only non-null results are stored, and all access goes through
        /// Lock.
        /// </summary>
        private static readonly Dictionary<string, ItemLinkChain> SecurityProfileLinkChain = new Dictionary<string, ItemLinkChain>();

        /// <summary>
        /// Retrieve ItemLinkChain that applies to a profile.
        /// Profile-ItemLinkChain association will be stored
        /// in a static Dictionary, and used for the next
        /// ItemLinkChain retrieval.
        /// </summary>
        /// <param name="profileName">Name of the Profile</param>
        /// <returns>ItemLinkChain </returns>
        public static ItemLinkChain GetSecurityProfileItemLinkChain(string profileName) {
            ItemLinkChain itemLinkChain = null;
            try
            {
                // Fast path: readers share the read lock while checking the cache, and a hit
                // returns without touching configuration.
                using (new ReaderLock(Lock))
                {
                    SecurityProfileLinkChain.TryGetValue(profileName, out itemLinkChain);
                }

                // On a miss the chain is parsed under the write lock. A null result is not stored,
                // so later calls for the same profile parse configuration again.
                if (itemLinkChain == null)
                {
                    using (new WriterLock(Lock))
                    {
                        ItemLinkChain retrievedChain = _ParseLinkChains(profileName);
                        if (retrievedChain != null)
                        {
                            SecurityProfileLinkChain[profileName] = retrievedChain;
                            itemLinkChain = retrievedChain;
                        }

                    }
                }
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, so configuration errors from parsing
                // reach the caller unchanged.
                throw;
            }
            return itemLinkChain;
        }
        
		/// <summary>
		/// Shared by every cache access above. Recursion support lets a thread that already holds
		/// the lock take it again without a LockRecursionException.
		/// </summary>
		private static readonly ReaderWriterLockSlim Lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        /// <summary>
        /// Parses the relevant itemLinkChain for the profileName specified
        /// from the SecurityProfileConfig.
        /// </summary>
        /// <param name="profileName">name of the profile</param>
        private static ItemLinkChain _ParseLinkChains(string profileName)
        {
            ItemLinkChain itemLinkChain = null;
            string lookupValue = String.Empty;
            // Builds one document from the app's SecurityProfileConfig file group through
            // GetCombinedXmlDoc, passing the element-to-attribute map Profile to id, and
            // deserializes its root.
            SecurityProfileConfig securityProfileConfigDef = XUtils.Deserialize<SecurityProfileConfig>(
                XUtils.GetCombinedXmlDoc(ConfigCache
                    .GetConfigFileDocGroup(DataConfig.AppId, "SecurityProfileConfig")
                    , "SecurityProfileConfig"
                    , new Dictionary<string, string>()
                    {
                        {"Profile","id"}
                    })
                .Root);

            // A config that does not deserialize is a hard error, unlike an unknown profile, which
            // just yields null.
            if (securityProfileConfigDef == null)
            {
                throw new ConfigurationException(
                    ResMgr.GetStringFormat("Security.SecurityProfileConfigError", "Invalid Security Profile config"));
            }

            // checks if the profile being looked for is valid/exists
            DataRow profileController = CodeListCache.GetCodeRow("SECURITY_PROFILE", profileName);

            // if profiles were found have to look for the profile that matches profileName
            if (securityProfileConfigDef.SecurityProfiles != null && profileController != null)
            {
                // Reached only when the profile also has a row in the SECURITY_PROFILE code list.
                // Matching uses the exact, case-sensitive Id and skips null entries; with
                // duplicate ids only the first profile counts.
                SecurityProfile securityProfile = securityProfileConfigDef.SecurityProfiles
                    .FirstOrDefault(profile => profile != null && profile.Id == profileName);

                // A profile without ItemLinkChains yields null, so nothing is cached for it.
                if (securityProfile != null && securityProfile.ItemLinkChains != null)
                {
                    // get the specified source filter
                    CodeListColRef codeListColRef = new CodeListColRef(profileController.Table);

                    // When CodeListColRef resolves char1 for the profile row's table, that row's
                    // value becomes lookupValue, the source id the chain is expected to start
                    // from. Otherwise lookupValue stays empty.
                    if (codeListColRef.char1 != null)
                    {
                        lookupValue = profileController.GetString(codeListColRef.char1);
                    }
                    
                    // First throws on an empty list, so a configured chain must hold at least one
                    // link type. Only this first entry decides whether the chain gets a prefix.
                    ItemLinkChainLinkType itemLinkChainLinkType = securityProfile.ItemLinkChains.LinkTypes.First();
                    // check if the row is toSource or fromSource and the id specified
                    if (itemLinkChainLinkType != null)
                    {
                        // chain doesn't obey the rule of starting with the specified ID and 
                        // starts from a given source
                        if (itemLinkChainLinkType.Id != lookupValue && itemLinkChainLinkType.SourceIdLocation.ToUpperInvariant() == "FROM")
                        {
                            // Worked case: lookupValue B, configured chain [A from, C to]. A
                            // differs from B and its location upper-cases to FROM, so a new chain
                            // [B FROM, A from, C to] is built. Had the first entry been B, or its
                            // location been to, the configured chain would be returned as is. The
                            // prefix goes into a fresh chain object, so the configured chain is
                            // left unchanged while sharing its entry objects.
                            itemLinkChain = new ItemLinkChain { LinkTypes = new List<ItemLinkChainLinkType>() { new ItemLinkChainLinkType() { Id = lookupValue, SourceIdLocation = "FROM" } } };
                            itemLinkChain.LinkTypes.AddRange(securityProfile.ItemLinkChains.LinkTypes);
                        }
                        else
                        {
                            // Returns the deserialized chain object itself, which the caller then
                            // caches and hands out to every later caller.
                            itemLinkChain = securityProfile.ItemLinkChains;
                        }
                    }
                }

            }
            return itemLinkChain;
        }
        /// <summary>
        /// Asks ConfigCache for the id attribute of the securityConfig setting for appId, with null
        /// as fallback. A null or empty result ends in a ConfigurationException rather than a null
        /// return.
        /// </summary>
        private static string _GetSecurityConfigId(string appId) {
            string retVal = ConfigCache.GetUnknownAttrParamSafe(appId, "securityConfig", "id", null);
            if (string.IsNullOrEmpty(retVal)) {
                throw new ConfigurationException(String.Format("Security ID not found for appId."));
            }
            return retVal;
        }
        public static string GetSecurityConfigId(string appId){
            return _GetSecurityConfigId(appId);
        }
        public static List<NameValuePair> CreateConfigResults(XElement doc, string configId)
        {
            return _CreateConfigResults(doc, configId);
        }
        /// <summary>
        /// Packs a document into the two-entry list that GetDocFromConfigResults reads: index 0
        /// holds doc and index 1 holds configId. Returns null when doc is null or configId is
        /// exactly the empty string. A null configId still passes, and
        /// ConfigureDefaultReadOnlySysRole relies on this.
        /// </summary>
        private static List<NameValuePair> _CreateConfigResults(XElement doc, string configId) {
            List<NameValuePair> retVal = null;
            if (doc != null && configId != String.Empty) {
                // Indexes are assigned, not added, so this relies on CreateList returning a list
                // that already has two slots.
                retVal = CollectionUtils.CreateList<NameValuePair>(2);
                retVal[0] = new NameValuePair("doc", doc);
                retVal[1] = new NameValuePair("configId", configId);
            }
            return retVal;
        }

        /// <summary>
        /// Reads the document text from entry 0, strips NUL characters and parses it. Any failure
        /// returns null instead of an exception; failures include an empty or null list, a value
        /// that is not a string, and malformed XML.
        /// </summary>
        public static XElement GetDocFromConfigResults(List<NameValuePair> entries)
        {
            XElement doc = null;
            try
            {
                // Example: "<root/>\0" becomes "<root/>" before parsing, since XML text may not
                // contain NUL characters.
                doc = XElement.Parse(Regex.Replace(entries[0].Value as string, @"\0", ""));
            }
            catch (Exception)
            {
                doc = null;
            }

            return doc;
        }

        public static XElement CreateSysRoleNode(XElement doc, string role) {
            return CreateSysRoleNode(doc, role, false);
        }
        /// <summary>
        /// Builds a detached sysRole element with these attributes: name, readOnly="1" only when
        /// requested, and designMode and configTools always "1". It adds one empty entityType child
        /// per string from GetAllEntityTypes, in that order. The caller must attach the element to
        /// a document.
        /// </summary>
        public static XElement CreateSysRoleNode(XElement xElement, string role, bool isReadOnly) {
            XElement sysRole = new XElement("sysRole");
            sysRole.SetAttributeValue("name", role);

            if (isReadOnly) {
                sysRole.SetAttributeValue("readOnly", "1");
            }

            sysRole.SetAttributeValue("designMode", "1");
            sysRole.SetAttributeValue("configTools", "1");

            // These children are the slots that ConfigureDefaultReadOnlySysRole later fills,
            // switching on each name attribute.
            foreach (string entityTypeName in GetAllEntityTypes()) {
                _AppendEmptyEntityTypeNodeCore(sysRole, entityTypeName);
            }

            return sysRole;
        }

        public static void AppendEmptyEntityTypeNode(XElement roleNode, string entityTypeName) {
            _AppendEmptyEntityTypeNodeCore(roleNode, entityTypeName);
        }

        /// <summary>
        /// A null role node is ignored. Nothing prevents two entityType children with the same
        /// name.
        /// </summary>
        private static void _AppendEmptyEntityTypeNodeCore(XElement roleNode, string entityTypeName) {
            if (roleNode != null) {
                XElement entityType = new XElement("entityType");
                entityType.SetAttributeValue("name", entityTypeName);
                roleNode.Add(entityType);
            }
        }

        /// <summary>
        /// Each string becomes an entityType name attribute, so changing SecurityEntityTypes
        /// changes every sysRole built here.
        /// </summary>
        public static string[] GetAllEntityTypes() {
            return MiscUtils.GetEnumValues(typeof(SecurityEntityTypes)).ToArray();
        }

        public static IEnumerable<XElement> GetTreeNodes(XElement securityConfig) {
            return _GetTreeNodes(securityConfig, null);
        }
        public static IEnumerable<XElement> GetTreeNodes(XElement securityConfig, string securityConfigId) {
            return _GetTreeNodes(securityConfig, securityConfigId);
        }
        private static IEnumerable<XElement> _GetTreeNodes(XElement securityConfig, string securityConfigId) {
            IEnumerable<XElement> retVal = null;

            if (securityConfigId.IsNullOrEmpty()) {
                retVal = securityConfig.XPathSelectElements("securityRoot/treeNode");
            } else {
                retVal = securityConfig.XPathSelectElements("securityRoot[@id='" + securityConfigId + "']/treeNode");
            }
            return retVal;
        }

        /// <summary>
        /// Reverses AddDefaultPolicyAttributesToSecurityConfig: strips c, r, u and d where they
        /// equal the default policy, and drops nodes left with none of them. The policy comes from
        /// the first securityRoot child, and First throws when there is none. Every matching
        /// descendant in the whole document is checked against that one policy, including
        /// webApiRoute nodes.
        /// </summary>
        public static void CleanupSecurityConfigToDefaultPolicy(XElement securityConfig) {
            string defaultStr = securityConfig.Elements("securityRoot").First().Attribute("defaultPolicy").Value;
            // Removal is deferred until every pass ends, because removing an element while
            // Descendants is being enumerated would change the sequence under the loop.
            List<XElement> nodesToRemove = new List<XElement>();
            foreach (XElement treeNode in securityConfig.Descendants("treeNode")) {
                _RemoveUnnecessaryAttributes(treeNode, defaultStr, ref nodesToRemove);
            }
            foreach (XElement type in securityConfig.Descendants("type")) {
                _RemoveUnnecessaryAttributes(type, defaultStr, ref nodesToRemove);
            }
            foreach (XElement property in securityConfig.Descendants("property")) {
                _RemoveUnnecessaryAttributes(property, defaultStr, ref nodesToRemove);
            }
            foreach (XElement toolbarItem in securityConfig.Descendants("toolbarItem")) {
                _RemoveUnnecessaryAttributes(toolbarItem, defaultStr, ref nodesToRemove);
            }
            foreach (XElement webApiRoute in securityConfig.Descendants("webApiRoute")) {
                _RemoveUnnecessaryAttributes(webApiRoute, defaultStr, ref nodesToRemove);
            }
            // A removed node takes its children and any remaining attributes, such as ids, with
            // it.
            foreach (XElement node in nodesToRemove) {
                node.Remove();
            }
        }
        /// <summary>
        /// Comparison is ordinal and case-sensitive. Example with default "1": c=1 r=1 u=1 d=0
        /// loses three attributes and stays, while c=1 r=1 u=1 d=1 loses all four and is queued for
        /// removal. A node lacking any of the four can never reach a count of four, so it stays
        /// even after the rest are stripped.
        /// </summary>
        private static void _RemoveUnnecessaryAttributes(XElement node, string defaultStr, ref List<XElement> nodesToRemove) {
            int removedCount = 0;
            XAttribute attr = node.Attribute("c");
            if (attr != null && attr.Value.Equals(defaultStr)) {
                attr.Remove();++removedCount;
            }
            attr = node.Attribute("r");
            if (attr != null && attr.Value.Equals(defaultStr)) {
                attr.Remove();++removedCount;
            }
            attr = node.Attribute("u");
            if (attr != null && attr.Value.Equals(defaultStr)) {
                attr.Remove();++removedCount;
            }
            attr = node.Attribute("d");
            if (attr != null && attr.Value.Equals(defaultStr)) {
                attr.Remove();++removedCount;
            }
            if (removedCount == 4) {
                nodesToRemove.Add(node);
            }
        }
        /// <summary>
        /// Fills in any missing c, r, u or d on treeNode, type, property and toolbarItem
        /// descendants with the default policy, so each such node states all four explicitly.
        /// Returns quietly when the document is null or has no securityRoot child whose id matches
        /// this app's security config id.
        /// </summary>
        public static void AddDefaultPolicyAttributesToSecurityConfig(XElement securityConfig) {
            if (securityConfig == null) {
                return;
            }
            string securityConfigId = GetSecurityConfigId(DataConfig.AppId);
            string xpath = "securityRoot[@id='" + securityConfigId + "']";
            XElement securityRootNode = securityConfig.XPathSelectElement(xpath);
            if (securityRootNode == null) {
                return;
            }
            // The policy comes from this app's root, but the fill covers matching descendants
            // anywhere in the document. An empty defaultPolicy counts as "1".
            string defaultStr = securityRootNode.Attribute("defaultPolicy").Value;
            if (string.IsNullOrEmpty(defaultStr))
                defaultStr = "1";
            // Existing attributes are never overwritten; only absent ones are added.
            foreach (XElement treeNode in securityConfig.Descendants("treeNode")) {
                if (treeNode.Attribute("c") == null)
                    treeNode.SetAttributeValue("c", defaultStr);
                if (treeNode.Attribute("r") == null)
                    treeNode.SetAttributeValue("r", defaultStr);
                if (treeNode.Attribute("u") == null)
                    treeNode.SetAttributeValue("u", defaultStr);
                if (treeNode.Attribute("d") == null)
                    treeNode.SetAttributeValue("d", defaultStr);
            }
            foreach (XElement type in securityConfig.Descendants("type")) {
                if (type.Attribute("c") == null)
                    type.SetAttributeValue("c", defaultStr);
                if (type.Attribute("r") == null)
                    type.SetAttributeValue("r", defaultStr);
                if (type.Attribute("u") == null)
                    type.SetAttributeValue("u", defaultStr);
                if (type.Attribute("d") == null)
                    type.SetAttributeValue("d", defaultStr);
            }
            foreach (XElement property in securityConfig.Descendants("property")) {
                if (property.Attribute("c") == null)
                    property.SetAttributeValue("c", defaultStr);
                if (property.Attribute("r") == null)
                    property.SetAttributeValue("r", defaultStr);
                if (property.Attribute("u") == null)
                    property.SetAttributeValue("u", defaultStr);
                if (property.Attribute("d") == null)
                    property.SetAttributeValue("d", defaultStr);
            }
            foreach (XElement toolbarItem in securityConfig.Descendants("toolbarItem")) {
                if (toolbarItem.Attribute("c") == null)
                    toolbarItem.SetAttributeValue("c", defaultStr);
                if (toolbarItem.Attribute("r") == null)
                    toolbarItem.SetAttributeValue("r", defaultStr);
                if (toolbarItem.Attribute("u") == null)
                    toolbarItem.SetAttributeValue("u", defaultStr);
                if (toolbarItem.Attribute("d") == null)
                    toolbarItem.SetAttributeValue("d", defaultStr);
            }
        }

        /// <summary>
        /// Adds a read-only sysRole named readOnlyRoleName to the cached security document and
        /// saves it. The steps run in order: load the document, build the empty role, fill each
        /// entity type slot from current item, code list and VM config data, strip default-valued
        /// entries across the whole document, then save.
        /// </summary>
        public static void ConfigureDefaultReadOnlySysRole(string readOnlyRoleName) {
            XElement doc = SecurityConfigUtils.GetDocFromConfigResults(SecurityCache.GetDataIfVersionMismatch(string.Empty));

            string securityConfigId = SecurityConfigUtils.GetSecurityConfigId(DataConfig.AppId);
            string xpath = "securityRoot[@id='" + securityConfigId + "']";
            XElement securityRootNode = doc.XPathSelectElement(xpath);
            // Only the exact string "1" sets this flag; "0", "true" or anything else leaves it
            // false. The flag decides how each slot below is filled.
            bool securityRootDefaultPolicy = securityRootNode.Attribute("defaultPolicy").Value == "1";
            
            // The new role is added as a child of the document root, not of securityRootNode.
            XElement smallRoleNode = SecurityConfigUtils.CreateSysRoleNode(securityRootNode, readOnlyRoleName, true);
            doc.Add(smallRoleNode);
            
            XElement combinedConfigCore = VmConfigUtils.GetCombinedVmConfigDoc();
            // Slots whose names match none of the four cases stay empty. Example with policy "1":
            // tree nodes start at all "1" and r is then set by the check, so after cleanup only
            // nodes with r="0" remain. Type and property slots are skipped for that policy, since
            // all-"1" entries would be stripped anyway.
            foreach (XElement entityTypeElement in smallRoleNode.Elements())
            {
                switch (entityTypeElement.SafeAttr("name"))
                {
                    case "treeNode":
                        _AddTreeNodesToReadOnlyRole(entityTypeElement, combinedConfigCore, securityRootDefaultPolicy);
                        break;
                    case "type":
                        _AddTypesToReadOnlyRole(entityTypeElement, securityRootDefaultPolicy);
                        break;
                    case "property":
                        _AddPropertiesToReadOnlyRole(entityTypeElement, securityRootDefaultPolicy);
                        break;
                    case "toolbarItem":
                        _AddToolbarItemsToReadOnlyRole(entityTypeElement, combinedConfigCore, securityRootDefaultPolicy);
                        break;
                }
            }

            // Must run after the fill, because entries equal to the default are removed here. This
            // also covers matching nodes in roles that were already in the document.
            SecurityConfigUtils.CleanupSecurityConfigToDefaultPolicy(doc);

            // configId is null, which CreateConfigResults accepts, so the saved list carries the
            // document with a null configId.
            SecurityCache.SaveSecurityConfig(SecurityConfigUtils.CreateConfigResults(doc, null));
        }

        /// <summary>
        /// Adds one treeNode per VM config node that has a non-empty id. c, u and d follow the
        /// policy. r is then overwritten by the check alone: "0" when
        /// TreeNodeScreenConfigImpliesCudAccess returns true, "1" otherwise.
        /// </summary>
        private static void _AddTreeNodesToReadOnlyRole(XElement entityTypeElement, XElement vmConfig, bool defaultPolicy)
        {
            foreach (XElement screenConfigNode in VmConfigUtils.GetNodesRecursive(vmConfig))
            {
                var screenConfigId = screenConfigNode.SafeAttr("id");
                if (!string.IsNullOrEmpty(screenConfigId))
                {
                    XElement treeNodeToAdd = new XElement("treeNode");
                    treeNodeToAdd.SetAttributeValue("id", screenConfigId);

                    if (defaultPolicy)
                    {
                        treeNodeToAdd.SetAttributeValue("c", "1");
                        treeNodeToAdd.SetAttributeValue("r", "1");
                        treeNodeToAdd.SetAttributeValue("u", "1");
                        treeNodeToAdd.SetAttributeValue("d", "1");
                    }
                    else
                    {
                        treeNodeToAdd.SetAttributeValue("c", "0");
                        treeNodeToAdd.SetAttributeValue("r", "0");
                        treeNodeToAdd.SetAttributeValue("u", "0");
                        treeNodeToAdd.SetAttributeValue("d", "0");
                    }

                    // r never keeps the policy value set just above. With policy "0", a node that
                    // fails the check still gets r="1", which survives cleanup.
                    if (ReadOnlyModeUtils.TreeNodeScreenConfigImpliesCudAccess(screenConfigId, vmConfig))
                    {
                        treeNodeToAdd.SetAttributeValue("r", "0");
                    }
                    else
                    {
                        treeNodeToAdd.SetAttributeValue("r", "1");
                    }

                    entityTypeElement.Add(treeNodeToAdd);
                }
            }
        }

        /// <summary>
        /// With policy "1" nothing is added. Otherwise one all-"1" type entry is added per pair of
        /// item type and row status. Example: 3 types and 2 row statuses give 6 entries.
        /// </summary>
        private static void _AddTypesToReadOnlyRole(XElement entityTypeElement, bool defaultPolicy)
        {
            if (defaultPolicy)
            {
                return;
            }

            HashSet<string> rowStatuses = SecurityConfigUtils.GetRowStatuses();

            foreach (string typeString in SecurityConfigUtils.GetTypes())
            {
                foreach (string rowStatus in rowStatuses)
                {
                    XElement typeToAdd = new XElement("type");
                    typeToAdd.SetAttributeValue("type", typeString);
                    typeToAdd.SetAttributeValue("rowStatus", rowStatus);
                    typeToAdd.SetAttributeValue("c", "1");
                    typeToAdd.SetAttributeValue("r", "1");
                    typeToAdd.SetAttributeValue("u", "1");
                    typeToAdd.SetAttributeValue("d", "1");
                    entityTypeElement.Add(typeToAdd);
                }
            }
        }

        /// <summary>
        /// Distinct item types across all cached item defs; the set collapses defs that share a
        /// type.
        /// </summary>
        public static HashSet<string> GetTypes()
        {
            ItemDef[] itemDefs = ItemTypeDefCache.GetItemDefs();
            HashSet<string> retval = new HashSet<string>();
            for (int i = 0; i < itemDefs.Length; i++)
            {
                retval.Add(itemDefs[i].Type);
            }
            return retval;
        }
        
        /// <summary>
        /// Distinct CODE values from the ROW_STATUS code list. A value that is not a string, such
        /// as DBNull, becomes null, and the set keeps a single null.
        /// </summary>
        public static HashSet<string> GetRowStatuses()
        {
            HashSet<string> retval = new HashSet<string>();
            DataTable rowStatus = CodeListCache.GetCodeList("ROW_STATUS");
            // The ordinal is resolved once, so each row is read by index.
            int codeOrd = rowStatus.Columns["CODE"].Ordinal;
            foreach (DataRow row in rowStatus.Rows)
            {
                retval.Add(row[codeOrd] as string);
            }
            return retval;
        }

        /// <summary>
        /// With policy "1" nothing is added. Otherwise one all-"1" property entry is added per
        /// property def, in GetPropertyDefsOrdered order, tagged with its datatype and name. Two
        /// defs with the same datatype and name yield two entries.
        /// </summary>
        private static void _AddPropertiesToReadOnlyRole(XElement entityTypeElement, bool defaultPolicy)
        {
            if (defaultPolicy)
            {
                return;
            }

            foreach (ItemPropertyDef itemPropertyDef in ItemTypeDefCache.GetPropertyDefsOrdered())
            {
                XElement propertyToAdd = new XElement("property");
                propertyToAdd.SetAttributeValue("type", itemPropertyDef.Datatype);
                propertyToAdd.SetAttributeValue("propertyName", itemPropertyDef.Name);
                propertyToAdd.SetAttributeValue("c", "1");
                propertyToAdd.SetAttributeValue("r", "1");
                propertyToAdd.SetAttributeValue("u", "1");
                propertyToAdd.SetAttributeValue("d", "1");
                entityTypeElement.Add(propertyToAdd);
            }
        }

        /// <summary>
        /// Same pattern as tree nodes: one toolbarItem per collected key, with c, u and d from the
        /// policy. r is then set only by ToolbarItemIdContainsStringThatImpliesCudAccess on the
        /// item id: "0" when it returns true, "1" otherwise.
        /// </summary>
        private static void _AddToolbarItemsToReadOnlyRole(XElement entityTypeElement, XElement vmConfig, bool defaultPolicy)
        {
            foreach (var toolbarItemKey in _GetToolbarItemKeys(vmConfig))
            {
                XElement tbiToAdd = new XElement("toolbarItem");
                tbiToAdd.SetAttributeValue("screenConfigId", toolbarItemKey.ScreenConfigId);
                tbiToAdd.SetAttributeValue("screenId", toolbarItemKey.ScreenId);
                tbiToAdd.SetAttributeValue("toolbarItemId", toolbarItemKey.ToolbarItemId);

                if (defaultPolicy)
                {
                    tbiToAdd.SetAttributeValue("c", "1");
                    tbiToAdd.SetAttributeValue("r", "1");
                    tbiToAdd.SetAttributeValue("u", "1");
                    tbiToAdd.SetAttributeValue("d", "1");
                }
                else
                {
                    tbiToAdd.SetAttributeValue("c", "0");
                    tbiToAdd.SetAttributeValue("r", "0");
                    tbiToAdd.SetAttributeValue("u", "0");
                    tbiToAdd.SetAttributeValue("d", "0");
                }

                if (ReadOnlyModeUtils.ToolbarItemIdContainsStringThatImpliesCudAccess(toolbarItemKey.ToolbarItemId))
                {
                    tbiToAdd.SetAttributeValue("r", "0");
                }
                else
                {
                    tbiToAdd.SetAttributeValue("r", "1");
                }

                entityTypeElement.Add(tbiToAdd);
            }
        }

        /// <summary>
        /// Collects every toolbar item reachable from the screen configs the VM config references,
        /// from both standard toolbar sets and screen link toolbars. Each item is stored as a key
        /// built from screen config id, screen id and item id. Screen link toolbar defs are indexed
        /// by Id first. A later def with the same Id replaces an earlier one, and nodes that yield
        /// no def are skipped.
        /// </summary>
        private static HashSet<ToolbarItemKey> _GetToolbarItemKeys(XElement vmConfig)
        {
            var toolbarItemKeys = new HashSet<ToolbarItemKey>();
            ScreenContainerDef screenContainer = vmConfig.GetScreenContainerDef();
            HashSet<string> referencedScreenConfigIds = vmConfig.GetReferencedScreenConfigIds();
            ScreenConfigContainerDef screenConfigContainer = vmConfig.GetScreenConfigContainerDef();
            ToolbarSetContainerDef standardToolbarSetContainer = vmConfig.GetStandardToolbarSetContainerDefSafe();
            IEnumerable<XElement> screenLinkToolbarContainerNodes = vmConfig.GetMenuConfigNodeSafe().Elements("screenLinkToolbar");
            Dictionary<string, ScreenLinkToolbarDef> screenLinkToolbarDefLookup = new Dictionary<string, ScreenLinkToolbarDef>();
            foreach (var sltcNode in screenLinkToolbarContainerNodes)
            {
                var sltc = VmConfigUtils.GetScreenLinkToolbarDef(sltcNode);
                if (sltc != null)
                {
                    screenLinkToolbarDefLookup[sltc.Id] = sltc;
                }
            }

            // Referenced ids that match no screen config are ignored.
            foreach (string screenConfigId in referencedScreenConfigIds)
            {
                ScreenConfigDef screenConfigDef = screenConfigContainer.GetScreenConfig(screenConfigId);
                if (screenConfigDef != null)
                {
                    // A type screen container contributes once per type screen, using that type
                    // screen's Config, but its keys still carry the container's own screen config
                    // id. Any other screen config serves as its own core config.
                    if (screenConfigDef.IsTypeScreenContainer)
                    {
                        foreach (TypeScreenDef typeScreenDef in screenConfigDef.TypeScreens)
                        {
                            GetToolbarItemKeysHelper(
                                toolbarItemKeys,
                                screenConfigDef,
                                typeScreenDef.Config,
                                screenContainer,
                                standardToolbarSetContainer);
                            GetScreenLinkToolbarItemKeysHelper(
                                toolbarItemKeys,
                                screenConfigDef,
                                typeScreenDef.Config,
                                screenContainer,
                                screenLinkToolbarDefLookup);
                        }
                    }
                    else
                    {
                        GetToolbarItemKeysHelper(toolbarItemKeys, screenConfigDef, screenConfigDef, screenContainer, standardToolbarSetContainer);
                        GetScreenLinkToolbarItemKeysHelper(toolbarItemKeys, screenConfigDef, screenConfigDef, screenContainer, screenLinkToolbarDefLookup);
                    }
                }
            }

            return toolbarItemKeys;
        }

        /// <summary>
        /// Adds the keys for one screen config into keys. Returns without adding anything when the
        /// screen container or core config is null, or when the core config's ScreenId names no
        /// screen.
        /// </summary>
        public static void GetToolbarItemKeysHelper(HashSet<ToolbarItemKey> keys, ScreenConfigDef screenConfigDef, CoreConfigDef coreConfigDef, ScreenContainerDef screenContainerDef, ToolbarSetContainerDef toolbarSetContainerDef)
        {
            if (screenContainerDef == null || coreConfigDef == null)
            {
                return;
            }

            ScreenDef screenDef = screenContainerDef.GetScreen(coreConfigDef.ScreenId);

            if(screenDef == null)
            {
                return;
            }

            // Only one level supplies toolbar sets. If the core config lists s1 and the screen's
            // own config lists s2, only s1 is used; s2 is used only when the core config lists
            // none.
            List<string> toolbarSetIds = new List<string>();

            // Handle Standard Toolbars
            // ScreenConfig CoreConfigDef.ToolbarSetIds read access is the priority at this level
            if (coreConfigDef.ToolbarSetIds.Count > 0)
            {
                toolbarSetIds.AddRange(coreConfigDef.ToolbarSetIds);
            }
            // Secondary level goes to the screenContainer ScreenDef CoreConfigDef.ToolbarSetIds read access
            else if (screenDef.Config != null && screenDef.Config.ToolbarSetIds.Count > 0)
            {
                toolbarSetIds.AddRange(screenDef.Config.ToolbarSetIds);
            }

            foreach (string toolbarSetId in toolbarSetIds)
            {
                // Set ids with no matching set are skipped.
                ToolbarSetDef toolbarSetDef = toolbarSetContainerDef.GetToolbarSet(toolbarSetId);

                if (toolbarSetDef != null)
                {
                    foreach (ToolbarDef toolbarDef in toolbarSetDef.Toolbars)
                    {
                        foreach (ToolbarItemDef toolbarItemDef in toolbarDef.ToolbarItems)
                        {
                            ToolbarItemKey toolbarItemKey = new ToolbarItemKey(screenConfigDef.Id, screenDef.Id, toolbarItemDef.Id);
                            keys.Add(toolbarItemKey);
                        }
                    }
                }
            }


            // Handle Plugin Toolbars
            if (screenDef.Config != null && screenDef.Config.ScreenPluginContainers != null)
            {
                // Plugin items come from the screen def's config regardless of which level
                // supplied the toolbar sets. Each plugin id serves as a toolbar item id.
                foreach (ScreenPluginsContainer screenPluginsContainer in screenDef.Config.ScreenPluginContainers)
                {
                    foreach (PluginMenuDef pluginMenuDef in screenPluginsContainer.PluginMenuDefs)
                    {
                        foreach (InvokePluginDef invokePluginDef in pluginMenuDef.PluginDefs)
                        {
                            ToolbarItemKey toolbarItemKey = new ToolbarItemKey(screenConfigDef.Id, screenDef.Id, invokePluginDef.Id);
                            keys.Add(toolbarItemKey);
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Adds the keys for the single screen link toolbar of one screen config, chosen by the
        /// same two-level priority as toolbar sets. Nothing is added when the screen is not found,
        /// no level names a toolbar, the id is missing from the lookup, or the def has no Toolbar.
        /// </summary>
        public static void GetScreenLinkToolbarItemKeysHelper(HashSet<ToolbarItemKey> keys, ScreenConfigDef screenConfigDef, CoreConfigDef coreConfigDef, ScreenContainerDef screenContainerDef, Dictionary<string, ScreenLinkToolbarDef> screenLinkToolbarDefLookup)
        {
            ScreenDef screenDef = screenContainerDef.GetScreen(coreConfigDef.ScreenId);

            if (screenDef != null)
            {
                string screenLinkToolbarId = null;

                // Handle ScreenLinkToolbars
                // ScreenConfig CoreConfigDef.ScreenLinkToolbarId read access is the priority at this level.
                if (!string.IsNullOrEmpty(coreConfigDef.ScreenLinkToolbarId))
                {
                    screenLinkToolbarId = coreConfigDef.ScreenLinkToolbarId;
                }
                // Secondary level goes to the screenContainer ScreenDef CoreConfigDef.ScreenLinkToolbarId read access
                else if (screenDef.Config != null && !string.IsNullOrEmpty(screenDef.Config.ScreenLinkToolbarId))
                {
                    screenLinkToolbarId = screenDef.Config.ScreenLinkToolbarId;
                }

                ScreenLinkToolbarDef screenLinkToolbarDef;
                if (!string.IsNullOrEmpty(screenLinkToolbarId) && screenLinkToolbarDefLookup.TryGetValue(screenLinkToolbarId, out screenLinkToolbarDef))
                {
                    if (screenLinkToolbarDef.Toolbar != null)
                    {
                        foreach (var tbiDef in screenLinkToolbarDef.Toolbar.ToolbarItems)
                        {
                            ToolbarItemKey key = new ToolbarItemKey(screenConfigDef.Id, screenDef.Id, tbiDef.Id);
                            keys.Add(key);
                        }
                    }
                }
            }
        }
    }
}
