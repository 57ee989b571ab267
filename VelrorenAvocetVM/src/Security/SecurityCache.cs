/*
 * Keeps per-application security permissions in static dictionaries keyed by DataConfig.AppId, and
 * answers create/read/update/delete checks for entity types, properties, tree nodes, toolbar items
 * and web API routes. Data comes from SecurityCacheFactory as a three-entry list (XML text, root
 * node id, version). _InternalLoad or _InternalLoadAppend parses that list into role name →
 * security key → Crud tables. The tables can also be restored from a local file or an XML byte
 * array written by the matching save methods. Each check matches the principal's roles against
 * these tables, falls back to the app's default policy, and then narrows the result when read-only
 * mode or read-only roles apply. The five dictionaries are guarded by one recursive
 * ReaderWriterLockSlim, which loaders take for writing and permission checks take for reading.
 */
namespace Velroren.AvocetVM.Security
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Security.Principal;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Xml.Serialization;

    using Velroren.AvocetVM.Config;
    using Velroren.AvocetVM.Data;
    using Velroren.AvocetVM.Enums.Security;
    using Velroren.AvocetVM.Threading;
    using Velroren.AvocetVM.Utilities;

    using System.Xml.Linq;
    using System.Xml.XPath;

    /// <summary>
    /// Every member except GetTypePermissionWrapper is static, so all callers in a process share
    /// one set of tables for each app id.
    /// </summary>
    public class SecurityCache : ISecurityCache
    {
        /// <summary>
        /// Backs IsReadOnly and is changed only through RefreshReadOnlyState; while it is true,
        /// both _HasPermission and _GetCrud mask their results with _ReadOnlyCrud and apply
        /// read-only roles as extra restrictions.
        /// </summary>
        private static bool _readOnlyFlag = false;
        /// <summary>
        /// Mask applied with &amp; in read-only mode: only the second of its four flags is set,
        /// which is the r slot in the c, r, u, d order the loaders use when they build entries.
        /// </summary>
        private static Crud _ReadOnlyCrud = new Crud(false, true, false, false);
        public static bool IsReadOnly
        {
            get { return _readOnlyFlag; }
            private set { _readOnlyFlag = value; }
        }

        /// <summary>
        /// Maps a user's UserItemId to the role names that are read-only for that user, as filled
        /// by InitReadOnlyRoles; permission checks leave these roles out of the normal grant pass
        /// and use them only to take permissions away.
        /// </summary>
        private static ConcurrentDictionary<string, List<string>> _readOnlyRoles;
        /// <summary>
        /// The backing dictionary is created on first access, so callers never see null.
        /// </summary>
        private static ConcurrentDictionary<string, List<string>> ReadOnlyRoles
        {
            get
            {
                if (_readOnlyRoles == null)
                {
                    _readOnlyRoles = new ConcurrentDictionary<string, List<string>>();
                }
                return _readOnlyRoles;
            }
            set { _readOnlyRoles = value; }
        }

        /// <summary>
        /// Per app id, holds a RoleLookup that maps a role name to a CrudLookup, and the CrudLookup
        /// maps each SecurityKey (tree node, toolbar item, type, property or route) to its Crud.
        /// </summary>
        private static SerializableDictionary<string, RoleLookup> _securityLookup = null;
        /// <summary>
        /// App id → version string of the last load; _GetVersion reads it, and EnsureCacheLoadedWeb
        /// treats an empty result as "not loaded".
        /// </summary>
        private static SerializableDictionary<string, string> _versionLookup = null;
        /// <summary>
        /// App id → default policy; the loaders set it to true first, then overwrite it with the
        /// root node's defaultPolicy when that node is found.
        /// </summary>
        private static SerializableDictionary<string, bool> _defaultLookup = null;
        /// <summary>
        /// App id → role name → whether the role may use design mode; GetCanDesignMode reads it.
        /// </summary>
        private static SerializableDictionary<string, SerializableDictionary<string, bool>> _designMode = null;
        /// <summary>
        /// App id → role name → whether the role may use config tools; GetCanConfigTools reads it.
        /// </summary>
        private static SerializableDictionary<string, SerializableDictionary<string, bool>> _configTools = null;
        /// <summary>
        /// Compared with UserSettingsCache.ImpersonatedRoles in _GetCrud; if the user is
        /// impersonating this role, the returned Crud is masked with _ReadOnlyCrud even when
        /// IsReadOnly is false.
        /// </summary>
        private const string ReadOnlyRoleName = "Read Only User";
        /// <summary>
        /// Recursion is allowed because WriteToLocalCache reads Version while it holds a reader
        /// lock, and Version takes the reader lock again on the same thread.
        /// </summary>
        private static ReaderWriterLockSlim _lock = null;
        /// <summary>
        /// Source of all security data and read-only settings; replace it through
        /// SecurityCacheFactory before any load, because every later fetch goes through this
        /// instance.
        /// </summary>
        private static SecurityCacheFactoryBase _factory = new SecurityCacheFactoryBase();

        /// <summary>
        /// SecurityCacheFactory is used to create database dependent Security Cache objects
        /// </summary>
        public static SecurityCacheFactoryBase SecurityCacheFactory
        {
            get
            {
                return _factory;
            }
            set { _factory = value; }
        }

        #region Constructor
        /// <summary>
        /// Creates the five empty dictionaries and the shared lock before any static member runs,
        /// so the lookups can call TryGetValue without null checks.
        /// </summary>
        static SecurityCache()
        {
            SecurityCache._securityLookup = new SerializableDictionary<string, RoleLookup>();
            SecurityCache._versionLookup = new SerializableDictionary<string, string>();
            SecurityCache._defaultLookup = new SerializableDictionary<string, bool>();
            SecurityCache._designMode = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
            SecurityCache._configTools = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
            SecurityCache._lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
        }
        #endregion

        #region Static Public Methods

        /// <summary>
        /// Server-tier only when the client type is Web. Throws if DataConfig.AppId is empty, then
        /// fetches the full data set from the factory and replaces the current app's tables through
        /// _InternalLoad.
        /// </summary>
        public static void ReloadCache()
        {
            _EnsureCorrectContext(TierEnum.Server, "ReloadCache");

            // This ensures the AppId exists.
            string appId = _TryGetValidAppId("ReloadCache");

            SecurityCache._LoadCacheFromFactory();
        }

        /// <summary>
        /// Passes the entries straight to the factory; the in-memory tables are not changed, so a
        /// ReloadCache is needed to see the new settings.
        /// </summary>
        public static void SaveSecurityConfig(List<NameValuePair> entries)
        {
            _EnsureCorrectContext(TierEnum.Server, "SaveSecurityConfig");

            _factory.SaveSecurityConfig(entries);
        }

        /// <summary>
        /// Merges a factory result into the tables for appId without removing anything: roles that
        /// are already loaded keep their entries, and only new role names are added. data[0] is the
        /// XML, data[1] the id of the securityRoot to read, and data[2] the version. A null list
        /// returns with nothing changed.
        /// </summary>
        private static void _InternalLoadAppend(string appId, List<NameValuePair> data)
        {
            if (data == null)
            {
                return;
            }

            // The three positions are fixed; a list with fewer than three entries throws here,
            // before the lock is taken.
            string xmlCache = data[0].Value as string;
            xmlCache = Regex.Replace(xmlCache, @"\0", "");      // replace any garbage characters invalid for XML processing
            string rootNodeId = data[1].Value as string;
            string version = data[2].Value as string;

            using (new WriterLock(SecurityCache._lock))
            {
                // The version is overwritten on every merge, even though the role data is only
                // added to.
                SecurityCache._versionLookup[appId] = version;

                RoleLookup roles;
                // Tables are created only when missing, so roles merged in earlier calls stay in
                // place.
                if (!SecurityCache._securityLookup.TryGetValue(appId, out roles))
                {
                    roles = new RoleLookup();
                    SecurityCache._securityLookup[appId] = roles;
                }

                SerializableDictionary<string, bool> designMode;
                if (!SecurityCache._designMode.TryGetValue(appId, out designMode))
                {
                    designMode = new SerializableDictionary<string, bool>();
                    SecurityCache._designMode[appId] = designMode;
                }

                SerializableDictionary<string, bool> configTools;
                if (!SecurityCache._configTools.TryGetValue(appId, out configTools))
                {
                    configTools = new SerializableDictionary<string, bool>();
                    SecurityCache._configTools[appId] = configTools;
                }

                // Set to true before parsing. If the securityRoot node is not found, the app keeps
                // an allow-all default, with its existing role tables untouched.
                SecurityCache._defaultLookup[appId] = true;

                string xPath;

                // The XPath is relative to the parsed root element, so it matches a securityRoot
                // child of that element whose id attribute equals rootNodeId, which is placed
                // between the quotes as given.
                XElement xml = XElement.Parse(xmlCache);
                xPath = string.Format("securityRoot[@id='{0}']", rootNodeId);
                XElement rootNode = xml.XPathSelectElement(xPath);
                if (rootNode != null)
                {
                    // Only the exact string "1" makes the default true. The raw string is also the
                    // fallback for any c, r, u or d attribute missing on a token below.
                    string defaultPolicyStr = rootNode.SafeAttr("defaultPolicy");
                    bool defaultPolicy = (defaultPolicyStr == "1");

                    SecurityCache._defaultLookup[appId] = defaultPolicy;

                    xPath = string.Format("securityRoot[@id='{0}']/sysRole", rootNodeId);
                    foreach (XElement role in xml.XPathSelectElements(xPath))
                    {
                        CrudLookup crudList = new CrudLookup();
                        string roleName = role.SafeAttr("name");
                        // The first time a role name is seen wins: if it is already present,
                        // whether from an earlier merge or from earlier in this document, none of
                        // this role element's entries or flags are read.
                        if (!roles.ContainsKey(roleName))
                        {
                            roles.Add(roleName, crudList);

                            // Design-mode and config-tools flags are recorded only when readOnly
                            // is absent or "0". A role marked read-only gets no flag entry, so
                            // GetCanDesignMode and GetCanConfigTools ignore it.
                            if (role.SafeAttr("readOnly", "0") == "0")
                            {
                                // Any value other than "0", including a missing attribute, counts
                                // as allowed; for example designMode="1", "true" or no attribute
                                // all give true.
                                bool roleCanDesignMode = role.SafeAttr("designMode") == "0" ? false : true;

                                designMode[roleName] = roleCanDesignMode;

                                bool roleCanConfigTools = role.SafeAttr("configTools") == "0" ? false : true;

                                configTools[roleName] = roleCanConfigTools;

                            }

                            // TreeNodes
                            xPath = "entityType/treeNode";
                            // For each treeNode token the key is its id. A missing c, r, u or d
                            // takes the root default: with defaultPolicy="0" and a token carrying
                            // only r="1", the Crud is built from "0", "1", "0", "0".
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                TreeNodeKey key = new TreeNodeKey(token.SafeAttr("id"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // ToolbarItems
                            xPath = "entityType/toolbarItem";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                // Toolbar items are keyed by all three ids together, so the same
                                // toolbarItemId under another screen is a separate entry.
                                ToolbarItemKey key = new ToolbarItemKey(token.SafeAttr("screenConfigId"),
                                                                        token.SafeAttr("screenId"),
                                                                        token.SafeAttr("toolbarItemId"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // Entities
                            xPath = "entityType/type";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                // Entity permissions are keyed by type name together with
                                // rowStatus, so one type can carry different Crud values per row
                                // status.
                                TypeKey key = new TypeKey(token.SafeAttr("type"), token.SafeAttr("rowStatus"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // Properties
                            xPath = "entityType/property";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                // Property permissions are keyed by owning type and property name.
                                PropertyKey key = new PropertyKey(token.SafeAttr("type"), token.SafeAttr("propertyName"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // WebApiRoutes
                            xPath = "entityType/webApiRoute";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                // Route permissions are keyed by route text and HTTP method
                                // together.
                                WebApiRouteKey key = new WebApiRouteKey(token.SafeAttr("route"), token.SafeAttr("httpMethod"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fully replaces the tables for appId: the old entries are removed and rebuilt from the
        /// XML, and other apps' entries are left alone. Unlike the append path, every role gets
        /// design-mode and config-tools flags whatever its readOnly attribute says, and role names
        /// are added without a presence check. A null list changes nothing.
        /// </summary>
        private static void _InternalLoad(string appId, List<NameValuePair> data)
        {
            if (data != null)
            {
                string xmlCache = data[0].Value as string;
                xmlCache = Regex.Replace(xmlCache, @"\0", "");      // replace any garbage characters invalid for XML processing
                string rootNodeId = data[1].Value as string;
                string version = data[2].Value as string;

                // The writer lock is held from the dump until the last role is parsed, so readers
                // wait for the whole rebuild instead of seeing an app with partial data.
                using (new WriterLock(SecurityCache._lock))
                {
                    // Removing first means a role missing from the new XML disappears from the
                    // cache, which the append path never does.
                    SecurityCache._DumpCache(appId);

                    SecurityCache._versionLookup[appId] = version;
                    SecurityCache._defaultLookup[appId] = true;

                    RoleLookup roles = new RoleLookup();
                    SecurityCache._securityLookup[appId] = roles;

                    SerializableDictionary<string, bool> designMode = new SerializableDictionary<string, bool>();
                    SecurityCache._designMode[appId] = designMode;

                    SerializableDictionary<string, bool> configTools = new SerializableDictionary<string, bool>();
                    SecurityCache._configTools[appId] = configTools;

                    SecurityCache._defaultLookup[appId] = true;

                    string xPath;

                    // If parsing throws, the using block releases the lock. The app is then left
                    // with the new version, a true default and empty role tables, because those
                    // were stored before the parse.
                    XElement xml = XElement.Parse(xmlCache);
                    xPath = string.Format("securityRoot[@id='{0}']", rootNodeId);
                    XElement rootNode = xml.XPathSelectElement(xPath);
                    if (rootNode != null)
                    {
                        string defaultPolicyStr = rootNode.SafeAttr("defaultPolicy");
                        bool defaultPolicy = (defaultPolicyStr == "1");

                        SecurityCache._defaultLookup[appId] = defaultPolicy;

                        xPath = string.Format("securityRoot[@id='{0}']/sysRole", rootNodeId);
                        // Role elements are read in document order; each gets a fresh CrudLookup
                        // that is filled by the five token loops below.
                        foreach (XElement role in xml.XPathSelectElements(xPath))
                        {
                            CrudLookup crudList = new CrudLookup();
                            string roleName = role.SafeAttr("name");
                            roles.Add(roleName, crudList);

                            // Any value other than "0", including a missing attribute, allows
                            // design mode for this role.
                            bool roleCanDesignMode = role.SafeAttr("designMode") == "0" ? false : true;

                            designMode[roleName] = roleCanDesignMode;

                            bool roleCanConfigTools = role.SafeAttr("configTools") == "0" ? false : true;

                            configTools[roleName] = roleCanConfigTools;

                            // TreeNodes
                            xPath = "entityType/treeNode";
                            // Same token-to-Crud mapping as the append path: missing c, r, u or d
                            // inherit the root's defaultPolicy string.
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                TreeNodeKey key = new TreeNodeKey(token.SafeAttr("id"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // ToolbarItems
                            xPath = "entityType/toolbarItem";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                ToolbarItemKey key = new ToolbarItemKey(token.SafeAttr("screenConfigId"),
                                                                        token.SafeAttr("screenId"),
                                                                        token.SafeAttr("toolbarItemId"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // Entities
                            xPath = "entityType/type";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                TypeKey key = new TypeKey(token.SafeAttr("type"), token.SafeAttr("rowStatus"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // Properties
                            xPath = "entityType/property";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                PropertyKey key = new PropertyKey(token.SafeAttr("type"), token.SafeAttr("propertyName"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }

                            // WebApiRoutes
                            xPath = "entityType/webApiRoute";
                            foreach (XElement token in role.XPathSelectElements(xPath))
                            {
                                WebApiRouteKey key = new WebApiRouteKey(token.SafeAttr("route"), token.SafeAttr("httpMethod"));
                                string c = token.SafeAttr("c"); c = (c == null ? defaultPolicyStr : c);
                                string r = token.SafeAttr("r"); r = (r == null ? defaultPolicyStr : r);
                                string u = token.SafeAttr("u"); u = (u == null ? defaultPolicyStr : u);
                                string d = token.SafeAttr("d"); d = (d == null ? defaultPolicyStr : d);
                                Crud value = new Crud(c, r, u, d, "1");
                                crudList.Add(key, value);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared by ReloadCache and _EnsureCacheLoaded. For a Web client it throws unless it runs
        /// on the server tier, then fetches all roles from the factory and does a full replace for
        /// the current app.
        /// </summary>
        private static void _LoadCacheFromFactory()
        {
            _EnsureCorrectContext(TierEnum.Server, "_LoadCacheFromFactory");

            string appId = _TryGetValidAppId("_LoadCacheFromFactory");
            List<NameValuePair> data = _factory.GetData();

            _InternalLoad(appId, data);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Resolves the current app's version, falling back to the stored version file; it throws
        /// if DataConfig.AppId is empty.
        /// </summary>
        public static string Version
        {
            get { return _GetVersion(_TryGetValidAppId("Version")); }
        }

        /// <summary>
        /// Returns the in-memory version for appId, or the version file's text when allowed, and
        /// never returns null. For example, an app with no entry and useVersionFile false gives an
        /// empty string.
        /// </summary>
        private static string _GetVersion(string appId, bool useVersionFile = true)
        {
            string version = null;
            using (new ReaderLock(SecurityCache._lock))
            {
                // Falls back to the stored version file only when this app has no in-memory
                // version and the caller allows it. A missing file (KeyNotFoundException) yields
                // an empty string.
                if (SecurityCache._versionLookup != null && !SecurityCache._versionLookup.TryGetValue(appId, out version) && useVersionFile)
                {
                    try
                    {
                        version = StorageUtils.LoadString(Constants.SecurityCacheVersionFile);
                    }
                    catch (KeyNotFoundException)
                    {
                        version = String.Empty;
                    }
                }
            }
            // A version stored as null, or a missing version with no file lookup, is returned as
            // an empty string.
            return version ?? String.Empty;
        }

        #endregion

        #region Static Public Methods

        /// <summary>
        /// Checks one operation on an entity type for a given row status; when principal is
        /// omitted, the current thread principal is used.
        /// </summary>
        public static bool HasTypePermission(string type, string rowStatus, CrudEnum crudEnum, IPrincipal principal = null)
        {
            return SecurityCache._HasPermission(new TypeKey(type, rowStatus), crudEnum, principal);
        }

        /// <summary>
        /// Checks one operation on a single property of a type.
        /// </summary>
        public static bool HasPropertyPermission(string type, string propertyName, CrudEnum crudEnum, IPrincipal principal = null)
        {
            return SecurityCache._HasPermission(new PropertyKey(type, propertyName), crudEnum, principal);
        }

        /// <summary>
        /// Returns true at the first toolbar item the principal may use for crudEnum. An empty
        /// sequence gives false.
        /// </summary>
        private static bool _HasAnyToolbarItemsPermission(IEnumerable<ConfigCache.ScreenLinkData> toolbarItems, CrudEnum crudEnum, IPrincipal principal = null)
        {
            foreach (ConfigCache.ScreenLinkData item in toolbarItems)
            {
                if (HasToolbarItemPermission(item.ScreenConfigId, item.ScreenId, item.ToolbarItemId, crudEnum, principal))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns true at the first tree node that grants crudEnum. An empty sequence gives false.
        /// </summary>
        private static bool _HasAnyTreeNodePermission(IEnumerable<string> treeNodes, CrudEnum crudEnum, IPrincipal principal = null)
        {
            foreach (String item in treeNodes)
            {
                if (HasTreeNodePermission(item, crudEnum, principal))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// A screen config is allowed when it has no tree nodes and no toolbar links, or when any
        /// linked tree node or toolbar item grants the operation. For example, with two tree nodes
        /// that both deny and one toolbar item that allows, the tree nodes are checked first and
        /// the toolbar item then gives true.
        /// </summary>
        public static bool HasScreenConfigPermission(string id, CrudEnum crudEnum, IPrincipal principal = null)
        {

            bool permission = false;
            List<string> treeNodes = ConfigCache.GetTreeNodesByScreenConfig(id);
            List<ConfigCache.ScreenLinkData> screenLinks = ConfigCache.GetScreenLinksByScreenConfig(id);

            // No tree nodes or toolbaritems assigned
            if ((treeNodes == null || treeNodes.Count <= 0) && (screenLinks == null || screenLinks.Count <= 0))
            {
                return true;
            }
            if (treeNodes != null && treeNodes.Any())
            {
                // CHECK TREENODES first
                permission = _HasAnyTreeNodePermission(treeNodes, crudEnum, principal);
            }

            // Toolbar items are checked only when no tree node already granted the permission.
            if (!permission && screenLinks != null && screenLinks.Any())
            {
                //CHECK THE TOOLBAR
                permission = _HasAnyToolbarItemsPermission(screenLinks, crudEnum, principal);
            }

            return permission;
        }

        /// <summary>
        /// Checks one operation on a tree node identified by id.
        /// </summary>
        public static bool HasTreeNodePermission(string id, CrudEnum crudEnum, IPrincipal principal = null)
        {
            return SecurityCache._HasPermission(new TreeNodeKey(id), crudEnum, principal);
        }

        /// <summary>
        /// (DEPRECATED)
        /// </summary>
        public static bool HasWebApiRoutePermission(string route, string httpMethod, CrudEnum crudEnum = CrudEnum.Read)
        {
            // Always checks the current thread principal, because null is passed for the
            // principal.
            return SecurityCache._HasPermission(new WebApiRouteKey(route, httpMethod), crudEnum, null);
        }

        public static bool HasToolbarItemPermission(string screenConfigId, string screenId, string toolbarItemId, CrudEnum crudEnum, IPrincipal principal = null)
        {
            return SecurityCache._HasPermission(new ToolbarItemKey(screenConfigId, screenId, toolbarItemId), crudEnum, principal);
        }

        /// <summary>
        /// Instance entry point that forwards to the static GetTypePermission.
        /// </summary>
        public Crud GetTypePermissionWrapper(string type, string rowStatus, IPrincipal principal = null)
        {
            return GetTypePermission(type, rowStatus, principal);
        }

        public static Crud GetTypePermission(string type, string rowStatus, IPrincipal principal = null)
        {
            return SecurityCache._GetCrud(new TypeKey(type, rowStatus), principal);
        }

        public static Crud TryGetTypePermission(string type)
        {
            return null;
        }

        /// <summary>
        /// Returns the resolved Crud for a property rather than a single yes/no.
        /// </summary>
        public static Crud GetPropertyPermission(string type, string propertyName, IPrincipal principal = null)
        {
            return SecurityCache._GetCrud(new PropertyKey(type, propertyName), principal);
        }

        /// <summary>
        /// Uses the current thread principal, because no principal can be passed.
        /// </summary>
        public static Crud GetTreeNodePermission(string id)
        {
            return SecurityCache._GetCrud(new TreeNodeKey(id));
        }

        /// <summary>
        /// Resolves the Crud for a toolbar item by its three ids, using the current thread
        /// principal.
        /// </summary>
        public static Crud GetToolbarItemPermission(string screenConfigId, string screenId, string toolbarItemId)
        {
            return SecurityCache._GetCrud(new ToolbarItemKey(screenConfigId, screenId, toolbarItemId));
        }

        /// <summary>
        /// Builds a full Crud for key, in the same way _HasPermission builds a single answer.
        /// Entries from every matching role that is not read-only are combined with |. The default
        /// policy decides how roles without an entry count. Read-only roles and read-only mode can
        /// then only remove flags.
        /// </summary>
        private static Crud _GetCrud(SecurityKey key, IPrincipal principal = null)
        {
            Crud crud = null;

            string appId = _TryGetValidAppId("_GetCrud");

            // The cache is loaded here only when dynamic caching is off; otherwise the check uses
            // whatever is already in memory, and an app with no tables falls through to its
            // default policy.
            if (!DataConfig.DynamicCachingEnabled)
            {
                _EnsureCacheLoaded();
            }

            IPrincipal checkPrincipal = principal ?? ThreadUtils.CurrentPrincipal;
            Identity id = null;
            if (checkPrincipal != null)
            {
                id = checkPrincipal.Identity as Identity;
            }

            using (new ReaderLock(SecurityCache._lock))
            {
                int roleCount = 0;
                int permCount = 0;

                // Starts with every flag false, so the result is exactly the union of the matching
                // roles' entries.
                Crud combinedCrud = new Crud(false, false, false, false);
                List<String> readOnlyRolesAppliedToUser = new List<String>();
                RoleLookup roles;
                if (SecurityCache._securityLookup.TryGetValue(appId, out roles))
                {

                    foreach (string name in roles.Keys)
                    {
                        if (checkPrincipal.IsInRole(name))
                        {
                            List<string> readOnlyRolesApplied = new List<string>();
                            //Find out if the ReadOnly Setting Flags are set 
                            if (id != null && !String.IsNullOrEmpty(id.UserItemId))
                            {
                                // An unknown user is given an empty list, which is stored, so
                                // later calls find it again.
                                readOnlyRolesApplied = ReadOnlyRoles.GetOrAdd(id.UserItemId, new List<string>());
                            }

                            // if some impersonated roles are set to read only
                            // then for those roles .. do not fetch security cache ..well continue.
                            // but as read only roles are applied to user ..add it in a list so that 
                            // every time we need to filter out that crud


                            if (readOnlyRolesApplied != null && readOnlyRolesApplied.Count > 0 && readOnlyRolesApplied.Contains(name))
                            {
                                readOnlyRolesAppliedToUser.Add(name);
                                continue;
                            }
                            else
                            {
                                // Every matching role that is not read-only is counted, even
                                // without an entry for key; that count is what permCount is
                                // compared with below.
                                roleCount++;
                                CrudLookup perms;
                                Crud crudVal;
                                if (roles.TryGetValue(name, out perms) && perms.TryGetValue(key, out crudVal))
                                {
                                    permCount++;
                                    combinedCrud |= crudVal;
                                }
                            }
                        }
                    }
                }

                bool defaultPolicy = SecurityCache.GetDefaultPolicy(DataConfig.AppId);

                // Worked case: the user has roles A and B, and only A has an entry for key. Then
                // roleCount=2 and permCount=1. With a true default the result is all four flags,
                // because B falls back to allow-all. With a false default the result is A's entry.
                // With no entries at all, every flag equals the default.
                if (permCount > 0)
                {
                    if (!defaultPolicy || permCount == roleCount)
                    {
                        crud = combinedCrud;
                    }
                    else
                    {
                        crud = new Crud(true, true, true, true);
                    }
                }
                else
                {
                    crud = new Crud(defaultPolicy, defaultPolicy, defaultPolicy, defaultPolicy);
                }

                // Each read-only role the user holds that has an entry for key is ANDed into the
                // result, so it can only remove flags; read-only roles with no entry change
                // nothing.
                if (SecurityCache.IsReadOnly)
                {
                    foreach (string name in readOnlyRolesAppliedToUser)
                    {
                        CrudLookup perms;
                        Crud crudVal;
                        if (roles.TryGetValue(name, out perms) && perms.TryGetValue(key, out crudVal))
                        {
                            crud &= crudVal;
                        }
                    }
                }

            }

            // Applied after the lock is released: read-only mode, or impersonation of the
            // read-only role, reduces the result to the _ReadOnlyCrud mask.
            if (SecurityCache.IsReadOnly || UserSettingsCache.ImpersonatedRoles.Any(s => s == ReadOnlyRoleName))
            {
                return crud & SecurityCache._ReadOnlyCrud;
            }

            return crud;
        }

        /// <summary>
        /// Returns true for an app that has no loaded default. The read takes no lock.
        /// </summary>
        public static bool GetDefaultPolicy(string appId)
        {
            bool defaultPolicy;
            if (!SecurityCache._defaultLookup.TryGetValue(appId, out defaultPolicy))
            {
                defaultPolicy = true;
            }
            return defaultPolicy;
        }

        /// <summary>
        /// Design mode is allowed unless the principal is in at least one role whose flag is false.
        /// An app with no table allows it, and roles without a flag entry are ignored. For example,
        /// a user in roles X (true) and Y (false) is denied.
        /// </summary>
        public static bool GetCanDesignMode(string appId, IPrincipal alternatePrincipal = null)
        {
            SerializableDictionary<string, bool> designMode;

            if (!SecurityCache._designMode.TryGetValue(appId, out designMode))
            {
                return true;
            }

            IPrincipal checkPrincipal = alternatePrincipal ?? ThreadUtils.CurrentPrincipal;

            bool canDesignMode = !(from pair in designMode
                                   let roleName = pair.Key
                                   let roleAllowed = pair.Value
                                   where checkPrincipal.IsInRole(roleName) && !roleAllowed
                                   select roleName).Any();

            return canDesignMode;
        }

        /// <summary>
        /// Same rule as GetCanDesignMode, applied to the config-tools table: the loop stops at the
        /// first matching role that is denied, and true is returned when the app has no table.
        /// </summary>
        public static bool GetCanConfigTools(string appId, IPrincipal alternatePrincipal = null)
        {
            bool canConfigTools = true;

            SerializableDictionary<string, bool> configTools;

            IPrincipal checkPrincipal = alternatePrincipal ?? ThreadUtils.CurrentPrincipal;

            if (SecurityCache._configTools.TryGetValue(appId, out configTools))
            {
                foreach (KeyValuePair<string, bool> pair in configTools)
                {
                    if (checkPrincipal.IsInRole(pair.Key) && !pair.Value)
                    {
                        canConfigTools = false;
                        break;
                    }
                }
            }

            return canConfigTools;
        }

        /// <summary>
        /// Throws when DataConfig.AppId is null or empty and puts the caller's name in the message;
        /// otherwise it returns the id unchanged.
        /// </summary>
        private static string _TryGetValidAppId(string methodName)
        {
            string appId = DataConfig.AppId;
            if (String.IsNullOrEmpty(appId))
            {
                throw new Exception(String.Format("Cannot call {0} without a valid AppId.", methodName));
            }
            return appId;
        }

        /// <summary>
        /// Answers one operation for key. A role grants when its entry allows crudEnum. Roles that
        /// match but have no entry count against the decision only when the default policy is
        /// false. Read-only roles can only revoke.
        /// </summary>
        private static bool _HasPermission(SecurityKey key, CrudEnum crudEnum, IPrincipal principal = null)
        {
            bool hasPermission = true;
            // This ensures that there's a valid AppId.
            string appId = _TryGetValidAppId("_HasPermission");

            // Always ensures the current app is loaded, unlike _GetCrud. On a Web client this load
            // must happen on the server tier, otherwise it throws.
            SecurityCache._EnsureCacheLoaded();

            IPrincipal checkPrincipal = principal ?? ThreadUtils.CurrentPrincipal;
            Identity id = null;
            if (checkPrincipal != null)
            {
                id = checkPrincipal.Identity as Identity;
            }

            using (new ReaderLock(SecurityCache._lock))
            {
                bool foundPerm = false;
                int roleCount = 0;
                int permCount = 0;

                RoleLookup roles;

                List<String> readOnlyRolesAppliedToUser = new List<String>();

                if (SecurityCache._securityLookup.TryGetValue(appId, out roles))
                {
                    foreach (string name in roles.Keys)
                    {
                        if (checkPrincipal.IsInRole(name))
                        {
                            //Find out if the ReadOnly Setting Flags are set 
                            List<string> readOnlyRolesApplied = new List<string>();

                            if (id != null && !String.IsNullOrEmpty(id.UserItemId))
                            {
                                readOnlyRolesApplied = ReadOnlyRoles.GetOrAdd(id.UserItemId, new List<string>());
                            }
                            // if some impersonated roles are set to read only
                            // then for those roles .. do not fetch security cache because teh user will be denied anyway becasue hes is read only
                            // but as read only roles are applied to user ..add it in a list so that 
                            // every time we need to filter out that crud


                            if (readOnlyRolesApplied != null && readOnlyRolesApplied.Count > 0 && readOnlyRolesApplied.Contains(name))
                            {
                                readOnlyRolesAppliedToUser.Add(name);
                                continue;
                            }

                            roleCount++;
                            CrudLookup perms;
                            Crud crud;
                            if (roles.TryGetValue(name, out perms) && perms.TryGetValue(key, out crud))
                            {
                                // In read-only mode each entry is masked before it is tested, so
                                // only a read request can be found here.
                                if (SecurityCache.IsReadOnly)
                                {
                                    crud &= SecurityCache._ReadOnlyCrud;
                                }
                                permCount++;
                                // One granting role is enough; entries from other roles cannot
                                // undo a grant in this pass.
                                foundPerm |= crud.CanCrud(crudEnum);
                            }
                        }
                    }
                }

                bool defaultPolicy = SecurityCache.GetDefaultPolicy(DataConfig.AppId);

                // Worked case with default true: the user is in roles A and B, and A's entry
                // denies delete while B has no entry. Then permCount=1 and roleCount=2, so delete
                // is allowed. With default false, or if B also had a denying entry, foundPerm
                // (false) decides.
                if (permCount > 0)
                {
                    if (!defaultPolicy || permCount == roleCount)
                    {
                        hasPermission = foundPerm;
                    }
                    else
                    {
                        hasPermission = true;
                    }
                }
                else
                {
                    hasPermission = defaultPolicy;
                }

                // Each read-only role with an entry for key must also allow the operation after
                // masking, otherwise the answer turns false. Read-only roles with no entry do not
                // affect it.
                if (SecurityCache.IsReadOnly)
                {
                    foreach (string name in readOnlyRolesAppliedToUser)
                    {
                        CrudLookup perms;
                        Crud crud;
                        if ((roles != null) && roles.TryGetValue(name, out perms) && perms.TryGetValue(key, out crud))
                        {
                            if (SecurityCache.IsReadOnly)
                            {
                                crud &= SecurityCache._ReadOnlyCrud;
                            }
                            hasPermission &= crud.CanCrud(crudEnum);
                        }
                    }
                }
            }
            return hasPermission;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// True only when all five tables hold the current app. CacheEmpty is true only when none
        /// do, so a partly filled state makes both false.
        /// </summary>
        public static bool CacheLoaded
        {
            get
            {
                string appId = DataConfig.AppId;

                return SecurityCache._securityLookup.ContainsKey(appId) &&
                        SecurityCache._versionLookup.ContainsKey(appId) &&
                        SecurityCache._defaultLookup.ContainsKey(appId) &&
                        SecurityCache._designMode.ContainsKey(appId) &&
                        SecurityCache._configTools.ContainsKey(appId);
            }
        }

        public static bool CacheEmpty
        {
            get
            {
                string appId = DataConfig.AppId;

                return !SecurityCache._securityLookup.ContainsKey(appId) &&
                        !SecurityCache._versionLookup.ContainsKey(appId) &&
                        !SecurityCache._defaultLookup.ContainsKey(appId) &&
                        !SecurityCache._designMode.ContainsKey(appId) &&
                        !SecurityCache._configTools.ContainsKey(appId);
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Checks under a reader lock and, if any of the five tables lacks the current app, loads
        /// after the lock is released. A thread holding a read lock on ReaderWriterLockSlim may not
        /// take the write lock that _InternalLoad needs. Two threads can both decide to load; each
        /// load replaces the app's tables whole, under the writer lock.
        /// </summary>
        private static void _EnsureCacheLoaded()
        {
            bool cacheLoaded = false;

            string appId = DataConfig.AppId;

            using (new ReaderLock(SecurityCache._lock))
            {
                if (!SecurityCache._securityLookup.ContainsKey(appId) ||
                    !SecurityCache._versionLookup.ContainsKey(appId) ||
                    !SecurityCache._defaultLookup.ContainsKey(appId) ||
                    !SecurityCache._designMode.ContainsKey(appId) ||
                    !SecurityCache._configTools.ContainsKey(appId))
                {
                    cacheLoaded = true;
                }
            }

            if (cacheLoaded)
            {
                _LoadCacheFromFactory();
            }
        }

        /// <summary>
        /// Enforced only when the client type is Web; any other client type passes whatever the
        /// tier is.
        /// </summary>
        private static void _EnsureCorrectContext(TierEnum tierEnum, string methodName)
        {
            if (DataConfig.ClientType == ClientTypeEnum.Web && FactoryContext.Tier != tierEnum)
            {
                throw new Exception(String.Format("Cannot call this method from this tier.  Method={0}.  Tier={1}.", methodName, FactoryContext.Tier));
            }
        }

        #endregion

        #region Local Cache Management

        /// <summary>
        /// Replaces all five dictionaries for every app with empty ones; the local files and
        /// read-only state are untouched.
        /// </summary>
        public static void ClearMemoryCache()
        {
            ResetCacheCollections();
        }

        private static void ResetCacheCollections()
        {
            SecurityCache._securityLookup = new SerializableDictionary<string, RoleLookup>();
            SecurityCache._versionLookup = new SerializableDictionary<string, string>();
            SecurityCache._defaultLookup = new SerializableDictionary<string, bool>();
            SecurityCache._designMode = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
            SecurityCache._configTools = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
        }

        /// <summary>
        /// Removes appId from all five tables. Callers hold the writer lock: _InternalLoad and
        /// DumpLocalCache both take it first.
        /// </summary>
        private static void _DumpCache(string appId)
        {
            SecurityCache._securityLookup.Remove(appId);
            SecurityCache._versionLookup.Remove(appId);
            SecurityCache._defaultLookup.Remove(appId);
            SecurityCache._designMode.Remove(appId);
            SecurityCache._configTools.Remove(appId);
        }

        /// <summary>
        /// Drops only the current app from memory, but deletes both local files, which hold every
        /// app's tables and the version.
        /// </summary>
        public static void DumpLocalCache()
        {
            string appId = _TryGetValidAppId("DumpLocalCache");
            using (new WriterLock(SecurityCache._lock))
            {
                SecurityCache._DumpCache(appId);
            }

            StorageUtils.DeleteFile(Constants.SecurityCacheVersionFile);
            StorageUtils.DeleteFile(Constants.SecurityCacheFile);
        }

        /// <summary>
        /// Replaces all five dictionaries wholesale from the local file, for every app at once, and
        /// returns whether it succeeded.
        /// </summary>
        public static bool LoadFromLocalCache()
        {
            try
            {
                using (new WriterLock(SecurityCache._lock))
                {
                    // since we are seeing out of memory errors, let's avoid this for now
                    //while loading from local cache i.e. between local storage.. 
                    if (StorageUtils.FileSize(Constants.SecurityCacheFile) >= 1500000)
                    {
                        SecurityCache.ResetCacheCollections();

                        return false;
                    }

                    List<NameValuePair> data = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.SecurityCacheFile);
                    // A null list returns false and leaves the tables that were in memory
                    // unchanged.
                    if (data == null)
                    {
                        return false;
                    }

                    // Positions 0 to 4 must match the order WriteToLocalCache writes. An entry of
                    // the wrong type becomes an empty dictionary rather than null.
                    SecurityCache._securityLookup = data[0].Value as SerializableDictionary<string, RoleLookup>;
                    if (SecurityCache._securityLookup == null)
                    {
                        SecurityCache._securityLookup = new SerializableDictionary<string, RoleLookup>();
                    }

                    SecurityCache._versionLookup = data[1].Value as SerializableDictionary<string, string>;
                    if (SecurityCache._versionLookup == null)
                    {
                        SecurityCache._versionLookup = new SerializableDictionary<string, string>();
                    }

                    SecurityCache._defaultLookup = data[2].Value as SerializableDictionary<string, bool>;
                    if (SecurityCache._defaultLookup == null)
                    {
                        SecurityCache._defaultLookup = new SerializableDictionary<string, bool>();
                    }

                    SecurityCache._designMode = data[3].Value as SerializableDictionary<string, SerializableDictionary<string, bool>>;
                    if (SecurityCache._designMode == null)
                    {
                        SecurityCache._designMode = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
                    }

                    SecurityCache._configTools = data[4].Value as SerializableDictionary<string, SerializableDictionary<string, bool>>;
                    if (SecurityCache._configTools == null)
                    {
                        SecurityCache._configTools = new SerializableDictionary<string, SerializableDictionary<string, bool>>();
                    }

                    return true;
                }
            }
            catch (Exception)
            {
                // Any failure, including a list with fewer than five entries, leaves every table
                // empty.
                SecurityCache.ResetCacheCollections();
                return false;
            }
        }

        /// <summary>
        /// This populates the local source cache for offline use to help us in low network conditions.
        /// </summary>
        public static void WriteToLocalCache()
        {
            try
            {
                SecurityCache._EnsureCorrectContext(TierEnum.Client, "WriteToLocalCache");
                using (new ReaderLock(SecurityCache._lock))
                {
                    // This is a list to make use of the existing NameValuePair class.  Do not change the intrinsic order of the NameValuePair array without changing the code
                    // that deserializes it!!!
                    SerializationUtils.SerializeToFile(
                        new List<NameValuePair>
                        {
                            new NameValuePair("_securityLookup", SecurityCache._securityLookup),
                            new NameValuePair("_version", SecurityCache._versionLookup),
                            new NameValuePair("_defaultLookup", SecurityCache._defaultLookup),
                            new NameValuePair("_designMode", SecurityCache._designMode),
                            new NameValuePair("_configTools", SecurityCache._configTools)
                        },
                        Constants.SecurityCacheFile);

                    // Version takes the reader lock again inside this one; the lock's recursion
                    // support is what allows that.
                    StorageUtils.SaveString(Constants.SecurityCacheVersionFile, SecurityCache.Version);                    
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

#endregion

        #region Serialization Support (local cache / XML Only for now)
        /// <summary>
        /// Created on first use by either XML method and reused after that.
        /// </summary>
        private static XmlSerializer xmlCacheSer = null;

        /// <summary>
        /// Used as a means to preload the security on single thread per appId.
        /// </summary>
        /// <param name="xmlByteArr"></param>
        public static void LoadCacheFromXmlBytes(byte[] xmlByteArr)
        {
            try
            {
                using (new WriterLock(SecurityCache._lock))
                {
                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(SecurityCacheSerContainer));
                    }

                    MemoryStream serData = new MemoryStream(xmlByteArr);
                    // Seralize is expensive.. hence cached the XMLSerializer object
                    SecurityCacheSerContainer securityCacheSerContainer = (SecurityCacheSerContainer)xmlCacheSer.Deserialize(serData);

                    serData.Dispose();

                    securityCacheSerContainer.RestoreByAppId(
                        SecurityCache._securityLookup,
                        SecurityCache._versionLookup,
                        SecurityCache._defaultLookup,
                        SecurityCache._designMode,
                        SecurityCache._configTools,
                        DataConfig.AppId
                        );
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// This returns ALL security objects for an appid as bytes.
        /// </summary>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static byte[] GetCacheXmlBytes(string appId)
        {
            byte[] retArray = null;

            try
            {
                SecurityCache._EnsureCacheLoaded();

                using (new ReaderLock(SecurityCache._lock))
                {
                    SecurityCacheSerContainer securityCacheSerContainer = new SecurityCacheSerContainer();
                    securityCacheSerContainer.AddByAppId(
                        SecurityCache._securityLookup,
                        SecurityCache._versionLookup,
                        SecurityCache._defaultLookup,
                        SecurityCache._designMode,
                        SecurityCache._configTools,
                        appId);

                    if (xmlCacheSer == null)
                    {
                        xmlCacheSer = new XmlSerializer(typeof(SecurityCacheSerContainer));
                    }

                    MemoryStream serData = new MemoryStream();

                    // Seralize is expensive.. hence cached the XMLSerializer object
                    xmlCacheSer.Serialize(serData, securityCacheSerContainer);

                    retArray = serData.ToArray();
                    serData.Dispose();
                }
            }
            catch (Exception)
            {
                throw;
            }
            return retArray;
        }

        #endregion

        #region Web Tier
        /// <summary>
        /// This method pulls down the ServerSide Security Cache into the client tier based on a list of roles.
        /// </summary>
        /// <param name="roles"></param>
        public static void EnsureCacheLoadedForRoles(List<string> roles)
        {
            LoadAndAppendFromData(SecurityCache._factory.GetData(roles));
        }

        /// <summary>
        /// Server-tier only for a Web client; returns the factory's data for the listed roles.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch(string currentVersion, List<String> roles)
        {
            _EnsureCorrectContext(TierEnum.Server, "GetDataIfVersionMismatch");

            return SecurityCache._factory.GetData(roles);
        }

        /// <summary>
        /// Server-tier only for a Web client; returns the factory's data for all roles.
        /// </summary>
        public static List<NameValuePair> GetDataIfVersionMismatch(string currentVersion)
        {
            _EnsureCorrectContext(TierEnum.Server, "GetDataIfVersionMismatch");

            return SecurityCache._factory.GetData();
        }

        /// <summary>
        /// Client-tier only for a Web client; fully replaces the current app's tables with the
        /// given data.
        /// </summary>
        public static void LoadFromData(List<NameValuePair> data)
        {
            _EnsureCorrectContext(TierEnum.Client, "LoadFromData");
            SecurityCache._InternalLoad(_TryGetValidAppId("LoadFromData"), data);
        }

        /// <summary>
        /// Merges data into the current app's tables without removing roles, and throws if
        /// DataConfig.AppId is empty.
        /// </summary>
        public static void LoadAndAppendFromData(List<NameValuePair> data)
        {
            SecurityCache._InternalLoadAppend(_TryGetValidAppId("LoadFromData"), data);
        }

        public static void RefreshReadOnlyState(string userItemId)
        {
            // Sets the process-wide read-only flag from the factory, so it affects every later
            // check for every user.
            IsReadOnly = _factory.IsReadOnly();
        }

        public static void InitReadOnlyRoles(string userItemId)
        {
            // Replaces any earlier list for this user, so the next permission check uses the
            // factory's current read-only roles.
            List<string> readOnlyApprovedRoles = _factory.GetReadOnlyRoles(userItemId);
            ReadOnlyRoles.AddOrUpdate(
                userItemId,
                readOnlyApprovedRoles,
                (key, oldValue) => readOnlyApprovedRoles);
        }

        /// <summary>
        /// The load goes through LoadFromData, so for a Web client this must run on the client
        /// tier.
        /// </summary>
        public static void EnsureCacheLoadedWeb()
        {
            // Loads only when the current app has no version in memory; the stored version file
            // does not say what this process holds.
            if (!string.IsNullOrEmpty(DataConfig.AppId) && string.IsNullOrEmpty(_GetVersion(DataConfig.AppId, false)))
            {
                LoadFromData(GetDataIfVersionMismatch(Version));
            }
        }

        public static string GetVersion()
        {
            return Version;
        }

        /// <summary>
        /// Returns one Crud per type in input order, each checked with rowStatus "RAW" against the
        /// current thread principal.
        /// </summary>
        public static List<Crud> GetTypePermissions(List<string> types)
        {
            List<Crud> cruds = new List<Crud>();

            foreach (string type in types)
            {
                cruds.Add(GetTypePermission(type, "RAW"));
            }

            return cruds;
        }

        /// <summary>
        /// Returns one Crud per property name in input order, all for the same type and the current
        /// thread principal.
        /// </summary>
        public static List<Crud> GetPropertyPermissions(string type, List<string> propertyNames)
        {
            List<Crud> cruds = new List<Crud>();

            foreach (string property in propertyNames)
            {
                cruds.Add(GetPropertyPermission(type, property));
            }

            return cruds;
        }

        #endregion
    }
}
