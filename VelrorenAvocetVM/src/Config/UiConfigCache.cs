using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Config.UiConfig;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Config.ScreenDesigner;

namespace Velroren.AvocetVM.Config
{
	public static class UiConfigCache
	{
		#region variables
		private static System.Version _BaseVersion = new System.Version("2.1.0.0");

		private static SerializableDictionary<AppIdCultureKey, UiConfigDef> _UiConfigDefCache;
		private static SerializableDictionary<AppIdCultureKey, XElement> _UiConfigXElementCache;
		private static SerializableDictionary<AppIdCultureKey, string> _UiConfigStringCache;
		private static SerializableDictionary<AppIdCultureKey, string> _versionCache = null;

		private static SerializableDictionary<string/*appId*/, ItemTemplateDataManager> _itemTemplateDataMgr =
			new SerializableDictionary<string, ItemTemplateDataManager>();

		private static System.Threading.ReaderWriterLockSlim cacheLock = null;
		#endregion

		#region properties
		/// <summary>
		/// Gets the version hash of the client's full Ui Config.
		/// </summary>
		public static string Version
		{
			get
			{
				string appId;
				if (_TryGetValidAppId("Version property", out appId))
				{
					return _GetVersion(appId);
				}
				return string.Empty;
			}
		}
		#endregion property

		#region constructor
		static UiConfigCache()
		{
            // Recursion is required because LoadFromLocalCache and WriteToLocalCache call methods
            // that take the same lock again on the same thread.
            cacheLock = new System.Threading.ReaderWriterLockSlim(System.Threading.LockRecursionPolicy.SupportsRecursion);

			// All maps share the AppIdCultureKey comparer, so lookups depend on that comparer and
			// not on key identity.
			_versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
			_UiConfigDefCache = new SerializableDictionary<AppIdCultureKey, UiConfigDef>(AppIdCultureKey.GetComparer());
			_UiConfigXElementCache = new SerializableDictionary<AppIdCultureKey, XElement>(AppIdCultureKey.GetComparer());
			_UiConfigStringCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
		}
		#endregion constructor

		#region public general methods
		/// <summary>
		/// Gets the combined UiConfig as an XElement
		/// </summary>
		/// <param name="configRootId">The configRootId id desired. Can be null (due to legacy support) then this will default to "UiConfig".</param>
		/// <param name="cultureKey">The culture key.</param>
		/// <param name="callersVersion"></param>
		/// <returns>The Config File is a struct which corresponds to an xml file in the
		/// database.  The GroupId will be an empty string unless the ConfigFile is
		/// part of a group then it will be the configFileGroupId.</returns>
		public static XElement GetCombinedUiConfigDocAsXElement(
			string configRootId, AppIdCultureKey cultureKey = null, string callersVersion = null)
		{
			if (cultureKey == null)
			{
				cultureKey = new AppIdCultureKey(DataConfig.AppId);
			}

			XElement uiConfigDocAsXml;
			string cachedVersion;

			using (new ReaderLock(cacheLock))
			{
				uiConfigDocAsXml = _UiConfigXElementCache.GetValueSafe(cultureKey);
				cachedVersion = _versionCache.GetValueSafe(cultureKey);
			}

			//If this is a client, and they have nothing cached, then we don't want to pull
			//the config down here since its a client that we're talking about and we don't
			//want them pulling the whole config.
			if ( (uiConfigDocAsXml == null) && (FactoryContext.Tier != TierEnum.Server) )
			{
				return null;
			}

			//If the server doesn't have it cahced (uiConfigDocAsXml == null), then it doesn't matter what callersVersion is since we're going to recache it any order.
			//If the client has it cached with a different vresion, then it doesn't matter what callersVersion is since we're going to recache it any order.
			//In both cases we're going to re-cache here.
			if ( ((uiConfigDocAsXml == null) && (FactoryContext.Tier == TierEnum.Server)) ||
				(uiConfigDocAsXml != null && callersVersion != cachedVersion) )
			{
				//Regenerate the cache from the configFiles
				var configFileDocGroup = ConfigCache.GetConfigFileDocGroup(DataConfig.AppId, configRootId);
				// A null result means the group held no documents; nothing is cached and the
				// caller gets null.
				uiConfigDocAsXml = _GetCombinedUiConfigDoc(configFileDocGroup);
				if (uiConfigDocAsXml == null)
				{
					return null;
				}
				cachedVersion = CacheCombinedUiConfigDoc(uiConfigDocAsXml, cultureKey);
			}

			//If the cached versions are the same, don't bother returning the whole doc.
			if (cachedVersion == callersVersion)
			{
				return null;
			}

			//Return the cached XElement
			return uiConfigDocAsXml;
		}//end:GetCombinedUiConfigDocAsXElement()

		/// <summary>
		/// Gets the combined UiConfig as a string
		/// </summary>
		/// <param name="configRoodId">The configRoodId id desired. Can be null (due to legacy support) then this will default to "UiConfig".</param>
		/// <param name="cultureKey">The culture key.</param>
		/// <param name="versionHash">If passed in, and matches the current Combined version, this method will return null.</param>
		/// <returns>The Config File is a struct which corresponds to an xml file in the
		/// database.  The GroupId will be an empty string unless the ConfigFile is
		/// part of a group then it will be the configFileGroupId.</returns>
		public static string GetCombinedUiConfigDocAsString(
			string configRoodId, AppIdCultureKey cultureKey = null, string versionHash = null)
		{
			XElement ret = GetCombinedUiConfigDocAsXElement(configRoodId, cultureKey, versionHash);
			if (ret == null)
			{
				return null;
			}

			//Return the cached string
			return ret.ToString();
		}//end:GetCombinedUiConfigDocAsString()

		/// <summary>
		/// Gets the server version of the UiConfig specifically for mobile clients.
		/// </summary>
		public static List<NameValuePair> GetMobileUiConfigForMobile()
		{
			// An empty version never equals a computed hash. It returns the document unless the
			// cached version is also empty.
			return GetMobileUiConfigIfVersionMismatch("UiConfigMobile", string.Empty);
		}


		/// <summary>
		/// This is a mess because of serialization issues, but we're going to put our mobile serialization hack in here.
		/// </summary>
		public static List<NameValuePair> GetMobileUiConfigIfVersionMismatch(
			string configRootId, string versionHash)
		{
			_EnsureCorrectContext(TierEnum.Server, "GetMobileUiConfigIfVersionMismatch");

			List<NameValuePair> retVal = new List<NameValuePair>();

			//Get the combined doc as a string.
			AppIdCultureKey cultureKey = new AppIdCultureKey(DataConfig.AppId);
			string docStr = UiConfigCache.GetCombinedUiConfigDocAsString(configRootId, cultureKey, versionHash);
			// This read is not under the lock and may see a version written by another thread
			// after the document above was produced.
			string version = _versionCache.GetValueSafe(cultureKey);


			// An empty list means the caller's version matched the cached one, or nothing could be
			// produced.
			if (docStr != null)
			{
				retVal.Add(new NameValuePair("config", docStr));
				retVal.Add(new NameValuePair("version", version));
			}
			return retVal;
		}//end:GetMobileUiConfigIfVersionMismatch()

		/// <summary>
		/// Accepts a List of NameValuePairs which were derived from the result of GetMobileUiConfigForMobile.
		/// </summary>
		/// <param name="configDocAndVersion"></param>
		public static void CacheCombinedUiConfigDoc(List<NameValuePair> configDocAndVersion)
		{
			AppIdCultureKey cultureKey = new AppIdCultureKey(DataConfig.AppId);

			_EnsureCorrectContext(TierEnum.Client, "CacheCombinedUiConfigDoc");

			string docStr;
			// A list without a "config" entry leaves the cache untouched. Any "version" entry is
			// ignored because the version is recomputed from the document.
			if (configDocAndVersion.TryGetValueEx("config", out docStr))
			{
				CacheCombinedUiConfigDoc(docStr, cultureKey);
			}
		}//CacheCombinedUiConfigDoc()

		private static string CacheCombinedUiConfigDoc(string docStr, AppIdCultureKey cultureKey = null)
		{
			// XElement.Parse throws on malformed text; nothing is cached in that case.
			return CacheCombinedUiConfigDoc(XElement.Parse(docStr), cultureKey);
		}

		/// <summary>
		/// So evil.
		/// </summary>
		public static string CacheCombinedUiConfigDoc(System.Xml.Linq.XElement doc, AppIdCultureKey cultureKey = null)
		{
			if (cultureKey == null)
			{
				cultureKey = new AppIdCultureKey(DataConfig.AppId);
			}

			// The version is the MD5 of the serialized document, so two culture keys with
			// identical documents get identical versions, and any text change, even whitespace,
			// gives a new version.
			string ret = SecurityUtil.CreateUnsaltedMD5Hash(doc.ToString());
			// All four caches are written under one writer lock so readers never see a document
			// paired with another document's version or parse result.
			using (new WriterLock(cacheLock))
			{
				_UiConfigXElementCache[cultureKey] = doc;  
				_UiConfigStringCache[cultureKey] = doc.ToString();
				// If parsing throws here, the XElement and string caches for this key are already
				// replaced but the def and version caches keep their old values.
				_UiConfigDefCache[cultureKey] = UiConfigParser.Parse(doc);
				_versionCache[cultureKey] = ret;
				_itemTemplateDataMgr.Remove(cultureKey.AppId);
			}
			return ret;
		}//CacheCombinedUiConfigDoc()
        
		/// <summary>
		/// Used from Client.
		/// Loads the UiConfig and version from the local file cache (UiConfigCacheFile).
		/// @see WriteToLocalCache.
		/// </summary>
		public static bool LoadFromLocalCache()
		{
			try
			{
				//Check to make sure File Cache is valid (not corrupt). No need to do Version check.
				//This is the same file written by WriteToLocalCache. If it were corrupt an exception would have occurred.
				//Directly read it into memory.

				ClearMemoryCache();

				_EnsureCorrectContext(TierEnum.Client, "LoadFromLocalCache()");

				using (new WriterLock(cacheLock))
                {
					//read the file into memory.
					List<NameValuePair> localFileCache = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.UiConfigCacheFile);

					if (localFileCache == null)
					{
						return false;
					}

					//Read the _UiConfigStringCache (into _UiConfigXElementCache)
					var tmp1 = localFileCache[0].Value as SerializableDictionary<AppIdCultureKey, string>;
					if (tmp1 != null)
					{
						foreach (var kvp in tmp1)
						{
							// Each stored string is parsed again, which rebuilds the XElement, def
							// and hash for that key.
							CacheCombinedUiConfigDoc(kvp.Value, kvp.Key);
						}
					}

					//Read the _versionCache.
					var tmp2 = localFileCache[1].Value as SerializableDictionary<AppIdCultureKey, string>;
					if (tmp2 != null)
					{
						// The stored version map replaces the hashes just computed, so the
						// versions come from the file, not from the documents.
						_versionCache = tmp2;
					}
				}
				return true;
			}
			catch (Exception)
			{
				// Any failure, including a missing file, leaves the memory cache empty rather than
				// partly loaded.
				ClearMemoryCache();

				//Don't log this exception since it doesn't indicate a problem,
				//but rather a situation even with no local file cache could still work.

				return false;
			}
		}//end:LoadFromLocalCache()

		/// <summary>
		/// Used from Client.
		/// Writes the UiConfig and version from the local memory cache to a file cache (UiConfigCacheFile).
		/// @see LoadFromLocalCache.
		/// Throws exception if unable to write cache file.
		/// </summary>
		public static void WriteToLocalCache()
		{
			try
			{
				_EnsureCorrectContext(TierEnum.Client, "WriteToLocalCache()");

				//Write the version file.
				using (new ReaderLock(cacheLock))
                {
					//Need to stick these in a KVP list because the serializer doesn't like dictionaries.
					List<NameValuePair> localCache = new List<NameValuePair>()
					{
						new NameValuePair("UiConfigCache", _UiConfigStringCache),
						new NameValuePair("versionCache", _versionCache)
					};

					SerializationUtils.SerializeToFile<List<NameValuePair>>(localCache, Constants.UiConfigCacheFile);

					//Write the file directly from memory.
					StorageUtils.SaveString(Constants.UiConfigCacheVersionFile, Version);
				}
			}
			catch (Exception e)
			{
				//Throw, LoginMgr will catch.
				throw e;
			}
		}//WriteToLocalCache()

		/// <summary>
		/// Used from Client.
		/// Removes the local cached Ui config and version,
		/// effectively forcing the client to retrieve the latest
		/// from the server.
		/// </summary>
		public static void DumpLocalCache()
		{
			try
			{
				_EnsureCorrectContext(TierEnum.Client, "DumpLocalCache()");

				string appId;
				// The memory cache is cleared only when an app id is set, but both files are
				// always deleted.
				if (_TryGetValidAppId("DumpLocalCache()", out appId))
				{
					ClearMemoryCache();
				}

				StorageUtils.DeleteFile(Constants.UiConfigCacheFile);
				StorageUtils.DeleteFile(Constants.UiConfigCacheVersionFile);
			}
			catch (Exception)
			{
				throw;
			}
		}//DumpLocalCache()


		/// <summary>
		/// Used from Client.
		/// Clears the _UiConfigStringCache and _versionCache.
		/// (but not the Local File Cache).
		/// </summary>
		private static void ClearMemoryCache()
		{
			using (new WriterLock(cacheLock))
			{
				//This class is a bit funky because we can't use the cached strings (below); however, those may be
				//used to avoid re-parsing things, and this is definitely a cleaner way of clearing a cache.
				_UiConfigDefCache = new SerializableDictionary<AppIdCultureKey, UiConfigDef>(AppIdCultureKey.GetComparer());
				_UiConfigXElementCache = new SerializableDictionary<AppIdCultureKey, XElement>(AppIdCultureKey.GetComparer());
				_UiConfigStringCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
				_versionCache = new SerializableDictionary<AppIdCultureKey, string>(AppIdCultureKey.GetComparer());
				_itemTemplateDataMgr.Clear();
			}
		}//end:ClearMemoryCache()

		//Really should never be null..
		private static string _GetVersion(string appId)
		{
			string retVersion = null;
			using (new ReaderLock(cacheLock))
			{
				if (_versionCache != null)
				{
					// The key is built from the app id alone, so this finds only the entry stored
					// under that default key.
					retVersion = _versionCache.GetValueSafe(new AppIdCultureKey(appId));
					if (retVersion == null)
					{
						try
						{
							// Falls back to the version file WriteToLocalCache saved, so a version
							// can be reported while the memory cache holds no document.
							retVersion = StorageUtils.LoadString(Constants.UiConfigCacheVersionFile);
						}
						catch (KeyNotFoundException)
						{
							//this is OK, it just means the version has not been cached.
						}
					}
				}
			}
			// Callers never get null; an unknown version is an empty string.
			return retVersion ?? string.Empty;
		}//end:GetVersion()

		private static bool _TryGetValidAppId(string methodName, out string appId)
		{
			appId = DataConfig.AppId;
			if (string.IsNullOrEmpty(appId))
			{
				//Relatively common and should not stop the user
				//from using the app. This means a non-authenticated
				//page was hit I suppose, but the UiConfigCache will
				//be called to collect UiConfig... So in that case
				//DataManager will either auto login or wait to login... before returning.
				//Therefore, haven't seen any real problem from happening.
				return false;
			}
			return true;
		}//end:_TryGetValidAppId()

		private static void _EnsureCorrectContext(TierEnum tierEnum, string methodName)
		{
			// The tier is enforced only for web clients; for any other client type the check
			// always passes.
			if (DataConfig.ClientType == ClientTypeEnum.Web && FactoryContext.Tier != tierEnum)
			{
				throw new Exception(string.Format("Cannot call this method from this tier.  Method={0}.  Tier={1}.", methodName, FactoryContext.Tier));
			}
		}//end:_EnsureCorrectContext()
		#endregion public general methods

		#region public fast cache methods
		/// <summary>
		/// Gets the Screen Container from the cache.
		/// </summary>
		public static IReadOnlyCollection<MobileScreenDef> GetScreenDefs()
		{
			try
			{
				AppIdCultureKey cultureKey = new AppIdCultureKey(DataConfig.AppId);

				// A missing cache entry or missing screen container throws here and ends up as an
				// empty collection.
				return _UiConfigDefCache.GetValueSafe(cultureKey).ScreenContainer.Screens.AsReadOnly();
			}
			catch (Exception)
			{
				//This can happen if UiConfig exists, but there are no screens yet loaded.
				//We will just continue on.
				return new List<MobileScreenDef>().AsReadOnly();
			}
		}//end:GetScreenDefs()

		/// <summary>
		/// Given an itemType, returns the list of ScreenIds that are supported for that itemType.
		/// </summary>
		/// <param name="itemType">ItType (ie TickTicket, Doc, etc)</param>
		public static IList<string> GetScreenIdsForItemType(string itemType)
		{
			return GetScreenDefsForItemType(itemType).Where(d => d.ItemType == itemType).Select(t => t.Id).ToList();
		}

		/// <summary>
		/// Given an itemType, returns the list of Screens that are supported for that itemType.
		/// </summary>
		/// <param name="itemType">ItType (ie TickTicket, Doc, etc)</param>
		public static IReadOnlyCollection<MobileScreenDef> GetScreenDefsForItemType(string itemType)
		{
			try
			{
				// The result is a new list and not wrapped read-only, so callers may cast it and
				// change it without affecting the cache.
				return GetScreenDefs().Where(x => x.ItemType == itemType).ToList();
			}
			catch (Exception)
			{
				//This can happen if UiConfig exists, but there are no screens yet loaded.
				//We will just continue on.
				return new List<MobileScreenDef>().AsReadOnly();
			}
		}//end:GetScreenDefsForItemType()

		/// <summary>
		/// Gets the Screen definition for a particular screenId.
		/// </summary>
		public static IReadOnlyCollection<MobileScreenDef> GetScreenDef(string screenId)
		{
			try
			{
				return GetScreenDefs().Where(x => x.Id == screenId).ToList();
			}
			catch (Exception)
			{
				return new List<MobileScreenDef>().AsReadOnly();
			}
		}//end:GetScreenDef

		/// <summary>
		/// Gets the Cached ItemTemplateDataManager from the cache and or rebuilds it.
		/// </summary><returns></returns>
		public static ItemTemplateDataManager GetItemTemplateDataManager(AppIdCultureKey cultureKey = null)
		{
			if (cultureKey == null)
			{
				cultureKey = new AppIdCultureKey(DataConfig.AppId);
			}

			using (new WriterLock(cacheLock))
			{
				ItemTemplateDataManager itemTemplateDataMgr;
				// Template managers are keyed only by app id, so the first culture to ask fixes
				// the manager for every culture of that app. They are dropped when the
				// document is re-cached, and ClearMemoryCache clears them.
				if (!_itemTemplateDataMgr.TryGetValue(cultureKey.AppId, out itemTemplateDataMgr))
				{
					var doc = _UiConfigXElementCache.GetValueSafe(cultureKey);
					if (doc != null)
					{
						itemTemplateDataMgr = new ItemTemplateDataManager(doc);
						// This writes to the dictionary while holding the writer lock.
						_itemTemplateDataMgr[cultureKey.AppId] = itemTemplateDataMgr;
					}
				}
				// Returns null when no document is cached for this key.
				return itemTemplateDataMgr;
			}
		}//end:GetItemTemplateDataManager()

		/// <summary>
		/// Given an itemType, returns a list of added transactions
		/// </summary>
		/// <param name="itemType">itemType (ie TickTicket, Doc, etc)</param>
		/// <param name="changeInterval">blank or Added, Started, Completed</param>
		public static IList<string> GetSupportedItemTransactionTypes(string itemType, string changeInterval = null)
		{
			return GetFilteredScreenDefs(itemType, changeInterval).Where(d => d.ItemType == itemType).Select(t => t.TransactionType).ToList();
		}//end:IList<string>GetSupportedItemTransactionTypes()

		/// <summary>
		/// Gets the episode defs/screen defs filtered by itemType
		/// and if changeInterval is not null, will filter by that (Completed, Started, Added)
		/// </summary>
		/// <param name="itemType">Item type (ie TickTicket, Doc)</param>
		/// <param name="changeInterval">(Completed, Started, Added)</param>
		/// <param name="transactionType">The transaction type Id.</param>
		/// <returns></returns>
		public static IReadOnlyCollection<MobileScreenDef> GetFilteredScreenDefs(string itemType, string changeInterval = null, string transactionType = null)
		{
			try
			{
				IReadOnlyCollection<MobileScreenDef> ret;

				// A transaction type takes priority, and changeInterval is then ignored. With
				// neither set, only the item type filters.
				if (!string.IsNullOrEmpty(transactionType))
				{
					ret = GetScreenDefs().Where(x => x.TransactionType == transactionType && x.ItemType == itemType).ToList();
				}
				else if (!string.IsNullOrEmpty(changeInterval))
				{
					ret = GetScreenDefs().Where(x => x.ChangeInterval == changeInterval && x.ItemType == itemType).ToList();
				}
				else
				{
					ret = GetScreenDefs().Where(x => x.ItemType == itemType).ToList();
				}
				return ret;
			}
			catch (Exception)
			{
				return new List<MobileScreenDef>().AsReadOnly();
			}
		}//end:GetFilteredScreenDefs()

		
		#endregion public fast cache methods

		#region private/internal UiConfig utility methods
		/// <summary>
		/// docs is a list of XDocuments (each of which is a config file, i.e. UiConfig_32.xml) in descending version order.
		/// </summary>
		private static XElement _GetCombinedUiConfigDoc(List<KeyValuePair<string, XDocument>> docs)
		{
			/* Merge all relevant UiConfigs, starting w/ whatever is in the current MobileUiConfig.
			 * These config files have a few rules:
			 * - When combining to create the full set of configurations, the newest ones should "win" in cases of conflict. 
			 *   i.e. Users should always default to the newest preferences if there are conflicting configs.
			 * - Any configuration that is added in a new version should have a <SchemaVersion>x</SchemaVersion> 
			 *   element that indicates minimum version in which it had any new additions. If someone is not running that version, 
			 *   they will "not" have these configurations... thereby establishing the cutoff.
			 * 
			 * Assumptions made with these config files (imperfect assumptions, but required because we're trying to go down a path
			 * of not forcing users to update the app):
			 * - Each config item must have a <ApplicableType>x</ApplicableType> node that defines a "category" of configurations so that
			 *   each configuration adds "over" it q.e. the category tag should never have more than 1. 
			 * - Each "category" should be its own node in the config. e.g. <TickTicket> should not have 2 nodes...
			 * 
			 * Looking at the schema that enforces this right now...
			 * AvocetDataSchema.xsd, MobileUiConfigType.
			 * AvocetDataSchema2.xsd, MobileUiConfigType.
			*/
			XElement ret = null;
			if (docs != null && docs.Count > 0)
			{
				// The last entry is the base; entries are applied from the second-to-last down to
				// index 0, and a keyed child already present is replaced by the newer one. With
				// docs [v3, v2, v1], v1 is copied first, then v2, then v3, so v3's keyed children
				// win.
				ret = new XElement(docs[docs.Count - 1].Value.Root);
				// The loop runs zero times for a single document, so one document is returned as a
				// copy of its root.
				for (int i = docs.Count - 2; i >= 0; i--)
				{
					//Loop over the primary text nodes, these are <Screens>, <ScreenConfigs>, <Services>, etc
					foreach (var node in docs[i].Value.Root.Elements())
					{
						var localName = node.GetLocalName();
						// The element's local name is used as a relative XPath, so this matches
						// only a direct child of the merged root with that name; a name needing a
						// namespace prefix would not match.
						var findNode = ret.XPathSelectElement(localName);
						if (findNode == null)
						{
							//Add a new one in and continue on.
							ret.Add(new XElement(node));
						}
						else
						{
							//Add k/v pairs, replacing ones that already exist. "key" = <Tag>keyField</Tag>
							foreach (var node2 in node.Elements())
							{
								var localName2 = node2.GetLocalName();
								string keyField = null;
								// These two element kinds are keyed by their "type" attribute;
								// every other child is keyed by "id".
								if ( (localName2 == "screenLinkToolbar") || (localName2 == "toolbarSet") )
								{
									keyField = "type";
								}
								else
								{
									keyField = "id";
								}
								string val = node2.SafeAttr(keyField);
								// A child with no key value cannot be matched, so it is always
								// appended, even when an identical child already exists.
								if (!string.IsNullOrEmpty(val))
								{
									// The key value is placed inside single quotes in the XPath,
									// so a value containing a single quote makes the expression
									// invalid and throws.
									string xpath = string.Format("{0}[@{1}='{2}']", localName2, keyField, val);
									var findNode2 = findNode.XPathSelectElement(xpath);
									// Only the first match decides whether the key exists; when it
									// exists the newly visited entry replaces it.
									if (findNode2 == null)
									{
										//Can't find it, so add it.
										findNode.Add(new XElement(node2));
									}
									else
									{
										findNode2.ReplaceWith(new XElement(node2));
									}
								}
								else
								{
									//Add in the whole thing, didn't have a proper key field.
									findNode.Add(new XElement(node2));
								}
							}
						}
					}
				}
			}
			return ret;
		}//_GetCombinedUiConfigDoc()

		/// <summary>
		/// Hack because I can't find a way to modify the Screens to not include the ScreenConfig node in the screen.
		/// </summary>
		private static void _ResolveScreenConfigNodesForScreen(XElement screensNode, XElement screenConfigScreenNode)
		{
			try
			{
				//e.g. ./screen[id = 'WhoNeedsScreen']/screenConfig
				string nodeStr = @"./screen[@id = '" + screenConfigScreenNode.Value + "']/screenConfig";
				XElement screenConfigNode = screensNode.XPathSelectElement(nodeStr);
				if (screenConfigNode != null)
				{
					foreach (var node in screenConfigNode.Elements())
					{
						//Yup, need this ugly hack.
						screenConfigScreenNode.AddAfterSelf(new XElement(node));
					}
				}
			}
			catch (Exception)
			{
				//Again, hack.
				throw;
			}
		}//end:_ResolveScreenConfigNodesForScreen()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static XElement GetRootScreenConfig(XElement uiConfig, bool doThrowOnMissing)
		{
			XElement ret = null;
			if (uiConfig != null)
			{
				var node = uiConfig.XPathSelectElement("RootScreenConfig");
				if (node == null)
				{
					if (doThrowOnMissing)
					{
						throw new VmLogicalException(string.Format("Could not find the RootScreenConfig node in the config document."));
					}
				}
				else
				{
					ret = node;
				}
			}
			return ret;
		}//end:GetRootScreenConfig()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static XElement GetScreenConfigContainerNode(XElement uiConfig, bool doThrowOnMissing)
		{
			XElement ret = null;
			if (uiConfig != null)
			{
				var node = uiConfig.XPathSelectElement("ScreenConfigs");
				if (node == null)
				{
					if (doThrowOnMissing)
					{
						throw new VmLogicalException(string.Format("Could not find ScreenConfig (ScreenConfigs) container node."));
					}
				}
				else
				{
					ret = node;
				}
			}
			return ret;
		}//end:GetScreenConfigContainerNode()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static XElement GetScreenNode(string screenId, bool doThrowOnMissing)
		{
			return _GetScreenNode(screenId, doThrowOnMissing);
		}

		private static XElement _GetScreenNode(string screenId, bool doThrowOnMissing)
		{
			XElement ret = null;

			AppIdCultureKey cultureKey = new AppIdCultureKey(DataConfig.AppId);
			var uiConfig = _UiConfigXElementCache.GetValueSafe(cultureKey);

			if (uiConfig != null)
			{
				var mainScreens = _GetMainScreensNode(uiConfig, doThrowOnMissing);
				if (mainScreens != null)
				{
					// The id is spliced into the XPath in single quotes; an id containing a quote
					// throws.
					ret = mainScreens.XPathSelectElement("screen[@id='" + screenId + "']");
					// When the screens node is missing and throwing was requested,
					// _GetMainScreensNode has already thrown, so this only covers a missing
					// screen.
					if (ret == null && doThrowOnMissing)
					{
						throw new VmLogicalException(string.Format("Could not find the screen node: {0}.", screenId));
					}
				}
				return ret;
			}
			return null;
		}//end:GetScreenNode

		public static XElement GetMainScreensNodeSafe(XElement uiConfig)
		{
			return _GetMainScreensNode(uiConfig, false);
		}//end:GetMainScreensNodeSafe()

		private static XElement _GetMainScreensNode(XElement uiConfig, bool doThrowOnMissing)
		{
			XElement ret = null;
			if (uiConfig != null)
			{
				var node = uiConfig.XPathSelectElement("screens");
				if (node == null)
				{
					if (doThrowOnMissing)
					{
						throw new VmLogicalException(string.Format("Could not find the <screens> node in the config document."));
					}
				}
				else
				{
					ret = node;
				}
			}
			return ret;
		}//end:_GetMainScreensNode()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static IEnumerable<XElement> GetScreenNodesFromType(XElement uiConfig, string type, bool doThrowOnMissing)
		{
			IEnumerable<XElement> ret = null;
			if (uiConfig != null)
			{
				var node = _GetMainScreensNode(uiConfig, doThrowOnMissing);
				if (node != null)
				{
					// XPathSelectElements returns an empty sequence, not null, when nothing
					// matches, so no throw happens for an unknown type.
					ret = node.XPathSelectElements("screen[type='" + type + "']");
					if (ret == null && doThrowOnMissing)
					{
						throw new VmLogicalException(string.Format("Could not find the screen node: {0}.", type));
					}
				}
			}
			return ret;
		}//end:GetScreenNodesFromType()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static System.Version GetUiConfigVersion(System.Xml.Linq.XElement uiConfig)
		{
			//SchemaVersion needs these values to stay the same to preserve backwards compatibility.
			string strVersion = uiConfig.SafeAttr("FormatVersion");
			if (strVersion == null)
			{
				return VersionUtils.Clone(_BaseVersion, true);
			}

			return new Version(strVersion);
		}//end:GetUiConfigVersion()

		/// <summary>
		/// This is fairly debug-able. I'll help you.
		/// </summary>
		public static MobileScreenContainerDef GetMobileScreenContainerDef(XElement uiConfig)
		{
			return _GetMobileScreenContainerDef(uiConfig, false);
		}

		/// <summary>
		/// Warning: UiConfig includes these <screens>, but also <screenConfig><screen> which do have 
		/// differing structures. Those screen nodes need to be "cornified" into the <screens> node.
		/// </summary>
		private static MobileScreenContainerDef _GetMobileScreenContainerDef(XElement uiConfig, bool doThrowOnMissing)
		{
			MobileScreenContainerDef ret = null;

			//get the version of the uiConfig.
			Version version = GetUiConfigVersion(uiConfig);

			// This always passes true, so a config without <screens> throws no matter what
			// doThrowOnMissing says, and ret is null only if deserialization returns null.
			var screensNode = _GetMainScreensNode(uiConfig, true);
			if (screensNode != null)
			{
				//get the overrides for the current version.
				XmlAttributeOverrides attrOverrides = new XmlAttributeOverrides();
				// The serializer overrides depend on the document's format version, so documents
				// of different versions map the same elements differently.
				attrOverrides = MobileScreenContainerDef.AppendXmlAttributeOverrides(attrOverrides, version, false);

				//Deserialize the node and id any RootScreenConfig nodes that need to be merged (there shouldn't be any in the screns section, but take these
				//anyways in the event something has been modified).
				ret = XUtils.Deserialize<MobileScreenContainerDef>(screensNode, attrOverrides);
			}
			return ret;
		}//end:_GetMobileScreenContainerDef()
		#endregion private/internal UiConfig utility methods

		#region public utility methods
		/// <summary>
		/// Takes a string key and goes up to UiConfig and tries to find the Value node (and the eventual only valid child, cData or otherwise).
		/// </summary>
		public static string GetArgsValue(string screenId, string key)
		{
			string val = null;
			// This throws when the screen is missing. A screen without a screenConfig child throws
			// a null reference because only the Args lookup is null-conditional.
			var valueNode = UiConfigCache.GetScreenNode(screenId, true)
				.XPathSelectElement("screenConfig")
				.XPathSelectElement(@"Args[@Key='" + key + @"']")?.Element("Value");
			if (valueNode != null)
			{
				// Only the first child node is read. An element is returned as its XML text and a
				// text or CDATA node as its value; a comment or an empty Value gives null.
				var node = valueNode.FirstNode;
				var el = node as XElement;
				if (el != null)
				{
					val = el.ToString();
				}
				else
				{
					var txt = node as XText;
					if (txt != null)
					{
						val = txt.Value;
					}
				}
			}
			return val;
		}//end:GetArgsValue()
		#endregion public utility methods

		/// <summary>
		/// This is a substitute for ResolvedMemberReference which is internal.
		/// </summary>
		private class AnonymousMemberResolutionScope : IMemberResolutionScope
		{
			#region public methods
			/// <summary>
			/// Always reports NotFound with no definition, so nothing is ever resolved through this
			/// scope.
			/// </summary>
			public ResolutionType InferPropertyDefinition(string verbosePropertyIdentifier, out IScreenFieldDefinition fieldDefinition)
			{
				fieldDefinition = null;
				return ResolutionType.NotFound;
			}//end:InferPropertyDefinition()
			#endregion public methods
		}//end:class:AnonymousMemberResolutionScope
	}//end:class:UiConfigCache
}//end:namespace
