using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml.Linq;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
  /// <summary>
  /// Assumptions:
  /// 1. These are 'global' constants for the entire Avocet Server
  /// 2. This means all tierson the Avocet Server (only) will have one and only one value for each constant
  /// 3. Calc --> Web --> Client tiers are using the 'Server' tier data
  /// 4. All Presentation (i.e. Display) is using the 'Client' tier data
  /// </summary>
  public class SystemConstantCache
  {
    /// <summary>
    /// Positions inside the payload list that _InternalLoad reads; the list must hold at least two
    /// entries, main data first and version second.
    /// </summary>
    public class DataIndices
    {
      public const int MainData = 0;
      public const int MainVersion = 1;
    }

    /// <summary>
    /// Context that lookups fall back to, and the one used by the overloads that take no context.
    /// </summary>
    public const string DefaultContext = "DEFAULT";

    #region Static Members

    /// <summary>
    /// Lookup: KEY = AppId, VALUE = Data
    /// </summary>
    private static Dictionary<string, SystemConstantDictionary> _dictionaryLookup = new Dictionary<string, SystemConstantDictionary>();
    /// <summary>
    /// Keyed by app id like _dictionaryLookup; _DumpCache and _InternalLoad change both together
    /// under the writer lock.
    /// </summary>
    private static Dictionary<string, string> _versionCache = new Dictionary<string, string>();
    /// <summary>
    /// Recursion is allowed so a thread already holding the writer lock can still take a reader
    /// lock, as WriteToLocalCache does when it reads Version.
    /// </summary>
    private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

    /// <summary>
    /// Throws rather than returning an empty id, so public entry points fail early when no app is
    /// configured.
    /// </summary>
    private static string _TryGetValidAppId(string methodName)
    {
      string outAppId = DataConfig.AppId;
      if (string.IsNullOrEmpty(outAppId))
      {
        throw new Exception(string.Format("Cannot call {0} without a valid AppId.", methodName));
      }
      return outAppId;
    }

    /// <summary>
    /// Multiple threads.
    /// </summary>
    private static string _GetVersion(string appId, bool useVersionFile = true)
    {
      // When the app id has no cached version, the version file is read, except for the version
      // check, since the file does not say what this process holds; a missing key gives an empty
      // string, never null.
      string outVal = null;
      using (new ReaderLock(_lock))
      {
        if (!_versionCache.TryGetValue(appId, out outVal) && useVersionFile)
        {
          try
          {
            // Attempt a reload from disk
            outVal = StorageUtils.LoadString(Constants.SystemConstantCacheVersionFile);
          }
          catch (KeyNotFoundException)
          {
          }
        }
      }
      return outVal ?? string.Empty;
    }

    #region API

    #region Version

    public static string Version
    {
      get
      {
        return _GetVersion(_TryGetValidAppId("Version"));
      }
    }

    /// <summary>
    /// Allow callers to pass the Version number used to seed the calling tier.
    /// They will be passed the 'Main' version on the SERVER.
    /// The idea is to allow callers to ask for refreshes when needed.
    /// </summary>
    public static List<NameValuePair> GetDataIfVersionMismatch(string currentVersion)
    {
      // Only enforced for web clients; other client types may call this from any tier.
      _EnsureCorrectContext(TierEnum.Server, "GetDataIfVersionMismatch");

      List<NameValuePair> outData = null;

      //Return refreshed client payload if matching version != Client Version

      string appId = _TryGetValidAppId("GetDataIfVersionMismatch");
      string serverVersion = _GetVersion(appId, false);
      // The factory's version is the reference both sides are compared to; the base factory
      // returns null.
      string clientVersion = _factory.GetVersion();

      // Example: server "3", factory "4", caller "4" reloads the server cache but returns null
      // because the caller is already current.
      if ((serverVersion != clientVersion) || (currentVersion != clientVersion))
      {
        //Get new data: Update the repository cache; Load our whole payload with the latest version and VALUE
        var data = _factory.GetData();

        // Update our own version
        if (serverVersion != clientVersion)
        {
          // Loads the server cache - not the data being prepared for the client cache
          _InternalLoad(appId, data);
        }

        // Set the return value as needed
        if (currentVersion != clientVersion)
        {
          // Mismatch: Send the client data - even if local version is same as Svr cache version
          //Send back the latest data (repository) lists -- for the CLIENT called
          outData = _factory.GetData();
        }
      }
      // Null means the caller's version already matches the factory version.
      return outData;
      #endregion
    }

    #endregion

    #region LoadFromData

    /// <summary>
    /// Clears this Cache and deletes its local storage files.
    /// </summary>
    public static void DumpLocalCache()
    {
      // The app id is checked before taking the lock, so a missing id throws without touching the
      // cache or the files.
      string appId = _TryGetValidAppId("DumpLocalCache");

      using (new WriterLock(_lock))
      {
        _DumpCache(appId);
      }

      // Files are deleted outside the lock; a concurrent WriteToLocalCache may recreate them.
      StorageUtils.DeleteFile(Constants.SystemConstantCacheVersionFile);
      StorageUtils.DeleteFile(Constants.SystemConstantCacheFile);
    }

    /// <summary>
    /// NOT thread-safe.
    /// </summary>
    private static void _DumpCache(string appId)
    {
      // Client clears every app id, server removes only this one; any other tier value leaves both
      // collections unchanged.
      switch (FactoryContext.Tier)
      {
        case TierEnum.Client:
          _dictionaryLookup.Clear();
          _versionCache.Clear();
          break;
        case TierEnum.Server:
          _dictionaryLookup.Remove(appId);
          _versionCache.Remove(appId);
          break;
      }
    }

    #endregion

    #region LoadFromFactory

    private static SystemConstantCacheFactoryBase _factory;

    public static SystemConstantCacheFactoryBase SystemConstantCacheFactory
    {
      get { return _factory; }
      set { _factory = value; }
    }

    #endregion

    #region LoadFromData

    /// <summary>
    /// Fill this Cache from a collection of data objects.  Useful for Serialization purposes.
    /// Allows partial data to be loaded e.g. if receiving payload from Refresh Client Data.
    /// </summary>
    public static void LoadFromData(List<NameValuePair> data)
    {
      // A null payload is ignored, with no tier check.
      if (data != null)
      {
        _EnsureCorrectContext(TierEnum.Client, "LoadFromData");

        _InternalLoad(_TryGetValidAppId("LoadFromData"), data);
      }
    }

    public static void LoadFromMobileData(List<NameValuePair> data)
    {
      if (data != null)
      {
        _EnsureCorrectContext(TierEnum.Client, "LoadFromData");

        string currAppId = "";
        // Unlike LoadFromData, a missing app id is skipped silently instead of throwing.
        if (_TryGetValidAppId("LoadFromMobileData", out currAppId))
          _InternalLoad(currAppId, data);
      }
    }

    private static bool _TryGetValidAppId(string methodName, out string appId)
    {
      appId = DataConfig.AppId;
      if (string.IsNullOrEmpty(appId))
      {
        return false;
      }
      return true;
    }
    #endregion

    public static bool CacheLoaded
    {
      get {
        var currAppId = DataConfig.AppId;
        // Throws if AppId is null, because Dictionary keys cannot be null; this read takes no
        // lock.
        return _dictionaryLookup.ContainsKey(currAppId);
      }
    }

    public static void ClearMemoryCache()
    {
      ResetCacheCollections();
    }

    private static void ResetCacheCollections()
    {
      // Replaces the references instead of clearing them, without the lock, so readers still
      // holding the old instances keep working on them.
      _dictionaryLookup = new Dictionary<string, SystemConstantDictionary>();
      _versionCache = new Dictionary<string, string>();
    }

    public static bool LoadFromLocalCache()
    {
      try
      {
        using (new WriterLock(_lock))
        {
          // Runs under the writer lock so no reader sees one collection replaced and the other not
          // yet replaced.
          List<NameValuePair> lstData = SerializationUtils.DeserializeFromFile<List<NameValuePair>>(Constants.SystemConstantCacheFile, false);
          if (lstData == null)
          {
            // A missing file returns false and leaves the in-memory cache as it was.
            return false;
          }

          foreach (NameValuePair p in lstData)
          {
            switch (p.Key)
            {
              case "Main":
                // Replaces the lookup for every app id, not only the current one.
                _dictionaryLookup = p.Value as Dictionary<string, SystemConstantDictionary>;
                // not a hard error if nothing is there
                if(_dictionaryLookup == null)
                {
                  _dictionaryLookup = new Dictionary<string, SystemConstantDictionary>();
                }
                break;
              case "Version":
                _versionCache = p.Value as Dictionary<string, string>;
                // not a hard error if nothing is there
                if (_versionCache == null)
                {
                  _versionCache = new Dictionary<string, string>();
                }
                break;
            }
          }

          return true;
        }
      }
      catch(Exception)
      {
        // After any failure both collections are empty, so a partial load never remains.
        ResetCacheCollections();
        // NOTE: it IS NOT a hard error if this stuff is not there (untill we have the actual calcs this is possible)
        return false;
      }
    }

    /// <summary>
    /// To be called from the client tier to serialize the current cache that our structs live in
    /// </summary>
    public static void WriteToLocalCache()
    {
      try
      {
        _EnsureCorrectContext(TierEnum.Client, "WriteToLocalCache");

        using (new ReaderLock(_lock))
        {
          List<NameValuePair> cacheData = new List<NameValuePair>()
          {
            { new NameValuePair("Main", _dictionaryLookup) },
            { new NameValuePair("Version", _versionCache) }
          };
          
          SerializationUtils.SerializeToFile<List<NameValuePair>>(cacheData, Constants.SystemConstantCacheFile, false);
          // Writes only the current app's version, although the cache file holds every app id.
          StorageUtils.SaveString(Constants.SystemConstantCacheVersionFile, Version);
        }
      }
      catch(Exception)
      {
        throw;
      }
    }

    /// <summary>
    /// Ensures the constant cache is of the correct content for the caller.  Useful for ensuring
    /// the web instance does not overflow the serialization files (i.e. only the client tier needs
    /// to serialize the cache to local storage) AND that the client does not access methods that
    /// would pollute the various tiers cache (i.e. the client MUST get a copy of the calculation tier
    /// cache via a normal serialization call).
    /// </summary>
    private static void _EnsureCorrectContext(TierEnum tierEnum, string methodName)
    {
      // Only web clients are restricted; other client types may call from any tier.
      if (DataConfig.ClientType == ClientTypeEnum.Web && FactoryContext.Tier != tierEnum)
      {
        throw new Exception(string.Format("Cannot call this method from this tier.  Method={0}.  Tier={1}.",
          methodName, FactoryContext.Tier));
      }
    }

    private static void _InternalLoad(string appId, List<NameValuePair> data)
    {
      using (new WriterLock(_lock))
      {
        // Clears first, so a payload with a null main entry leaves this app with no constants at
        // all.
        _DumpCache(appId);

        // Load the main data
        if (data[DataIndices.MainData].Value != null)
        {
          XElement rootElem = null;
          if (data[DataIndices.MainData].Value.GetType() == typeof(string))
          {
            // Accepts the XML as a string or as a parsed XElement; any other type becomes null.
            rootElem = XElement.Parse((string)data[DataIndices.MainData].Value);
          }
          else
          {
            rootElem = data[DataIndices.MainData].Value as XElement;
          }

          SystemConstantDictionary systemConstantDictionary = new SystemConstantDictionary(appId);

          XmlCompressedReader compressedReader = new XmlCompressedReader(rootElem);
          while (compressedReader.Read())
          {
            ISystemConstant systemConstant = SystemConstantFactory.Create(compressedReader.GetElement());
            systemConstantDictionary.Add(systemConstant);
          }
          // The dictionary is published only once every row has been read, and the writer lock is
          // held throughout.
          _dictionaryLookup[appId] = systemConstantDictionary;
        }

        // Load the version data
        if (data[DataIndices.MainVersion].Value != null)
        {
          // A non-string value is stored as null.
          var versionData = data[DataIndices.MainVersion].Value as string;
          _versionCache[appId] = versionData;
        }
      }
    }

    #region Get

    #region Scalar

    /// <summary>
    /// Retrieve a Decimal value based on its Name.  Default environment used.
    /// Currently handles only DEFAULT Env.
    /// </summary>
    public static decimal? GetScalar(string name, DateTime asOfDate)
    {
      // This overload reads only DEFAULT and never falls back.
      return _Get<decimal?>(name, SystemConstantCache.DefaultContext, asOfDate, doFallback: false);
    }

    public static decimal? GetScalar(string name, string context, DateTime asOfDate)
    {
      return _Get<decimal?>(name, context, asOfDate, doFallback: true);
    }

    public static decimal? GetScalar(string name, string context, DateTime asOfDate, bool doFallback)
    {
      return _Get<decimal?>(name, context, asOfDate, doFallback);
    }

    #endregion

    #region UnitValue

    public static UnitValue GetUnitValue(string name, DateTime asOfDate)
    {
      return _Get<UnitValue>(name, SystemConstantCache.DefaultContext, asOfDate, doFallback: false);
    }

    public static UnitValue GetUnitValue(string name, string context, DateTime asOfDate)
    {
      return _Get<UnitValue>(name, context, asOfDate, doFallback: true);
    }

    public static UnitValue GetUnitValue(string name, string context, DateTime asOfDate, bool doFallback)
    {
      return _Get<UnitValue>(name, context, asOfDate, doFallback);
    }

    #endregion

    #region String

    public static string GetText(string name, DateTime asOfDate)
    {
      return _Get<string>(name, SystemConstantCache.DefaultContext, asOfDate, doFallback: false);
    }

    public static string GetText(string name, string context, DateTime asOfDate)
    {
      return _Get<string>(name, context, asOfDate, doFallback: true);
    }

    public static string GetText(string name, string context, DateTime asOfDate, bool doFallback)
    {
      return _Get<string>(name, context, asOfDate, doFallback);
    }

    #endregion

    private static T _Get<T>(string name, string context, DateTime asOfDate, bool doFallback)
    {
      var res = _GetCore<T>(DataConfig.AppId, name, context, asOfDate);

      // Try fallback?
      if(doFallback && res == null && context != SystemConstantCache.DefaultContext)
      {
        res = _GetCore<T>(DataConfig.AppId, name, SystemConstantCache.DefaultContext, asOfDate);
      }

      return res;
    }

    private static T _GetCore<T>(string appId, string name, string context, DateTime asOfDate)
    {
      // When the app id has not been loaded, the result is default(T), which for decimal? and
      // reference types is null.
      T returnVal = default(T);

      using (new ReaderLock(_lock))
      {
        // Get the dictionary
        SystemConstantDictionary sysConsDict;
        if (_dictionaryLookup.TryGetValue(appId, out sysConsDict))
        {
          SystemConstantKey key = new SystemConstantKey(name, context);
          returnVal = sysConsDict.Get<T>(key, asOfDate);
        }
      }

      return returnVal;
    }

    #endregion

    #endregion
  }
}
