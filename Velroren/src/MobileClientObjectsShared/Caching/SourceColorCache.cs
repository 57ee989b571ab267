/*
 * Caches source color lists per application id in static dictionaries, with a parallel per-app
 * version string. It mirrors the whole color dictionary to one file and the current app's version
 * to another. The current app id comes from DataConfig through a virtual hook, and each public
 * operation does nothing or reports failure when that id is null or empty. TryGetCache reloads the
 * file when the current app has no entry, and TryGetSource and IsSourceCacheAvailable build on it.
 * Storage, config and deserialization go through virtual methods, so a subclass can replace them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using SharedInterfaces.CacheContracts;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Threading;
using Velroren.AvocetVM.Utilities;
using System.Linq;

namespace MobileClientObjectsShared.Caching
{
  public class SourceColorCache: ISourceColorCache
  {

    private static SerializableDictionary<string, List<SourceColor>> _cache = new SerializableDictionary<string, List<SourceColor>>();
    private static SerializableDictionary<string, string> _versionCache = new SerializableDictionary<string, string>();
    private static ReaderWriterLockSlim _lock = null;

    public SourceColorCache()
    {
      // The lock is static but replaced by every constructor, so all instances use the one created
      // last; before any construction it is null.
      _lock = new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);
    }

    public void LoadFromMobileData(SourceColorCacheContract data)
    {
      if (data != null)
      {
        var appId = "";
        if (_TryGetValidAppId("LoadFromMobileData", out appId))
          _InternalLoad(appId, data);
      }
    }

    public void WriteToLocalCache()
    {
      try
      {
        using (new ReaderLock(_lock))
        {
          // The file holds every app's entry, while the version file gets only the current app's
          // Version.
          SerializationUtils.SerializeToFile(_cache, Constants.SourceColorCacheFile);
          Velroren.AvocetVM.Utilities.StorageUtils.SaveString(Constants.SourceColorCacheVersionFile, Version);
        }
      }
      catch (Exception)
      {
        throw;
      }
    }

    public bool LoadFromLocalCache()
    {
      try
      {
        using (new WriterLock(_lock))
        {
          // Replaces the whole dictionary. A null result leaves _cache null, after which
          // TryGetCache stops reloading and _InternalLoad adds nothing; an exception keeps the
          // previous dictionary.
          _cache = DeserializeFromFileAndReturnCache();

          if (_cache == null)
            return false;

          return true;
        }
      }
      catch (Exception)
      {
        return false;
      }
    }

    public string Version
    {
      get
      {
        var appId = "";
        if (_TryGetValidAppId("Version", out appId))
          return _GetVersion(appId);

        return string.Empty;
      }
    }

    public void DumpLocalCache()
    {
      var appId = "";
      if (_TryGetValidAppId("DumpLocalCache", out appId))
      {
        // Only the current app's in-memory entries are removed, but both files, which hold data
        // for all apps, are deleted.
        _cache?.Remove(appId);
        _versionCache?.Remove(appId);

        using (new WriterLock(_lock))
        {
          _DeleteFilesFromStorageUtils();
        }
      }
    }

    public bool TryGetCache(out List<SourceColor> sourceTypesList)
    {
      var appId = "";
      if (_TryGetValidAppId("GetCache", out appId))
      {
        // A miss for the current app triggers a reload from disk, which replaces entries loaded
        // for other apps since the last write.
        if ((_cache != null) && (!_cache.ContainsKey(appId)))
          LoadFromLocalCache();

        if (_cache != null && _cache.TryGetValue(appId, out sourceTypesList))
          return true;
      }

      sourceTypesList = null;
      return false;
    }
    public bool IsSourceCacheAvailable()
    {
      List<SourceColor> sourceColor = null;
      if (TryGetCache(out sourceColor) && (sourceColor?.Count > 0))
        return true;

      return false;
    }

    public bool TryGetSource(string sourceType, out SourceColor sourceColor)
    {
      List<SourceColor> sourceTypesList = null;
      sourceColor = null;

      if (TryGetCache(out sourceTypesList))
        sourceColor = sourceTypesList?.Where(x => x.Code.Equals(sourceType))?.FirstOrDefault();

      if (sourceColor == null)
        return false;

      return true;
    }

    private string _GetVersion(string appId)
    {
      string version = null;

      using (new ReaderLock(_lock))
      {
        // Falls back to the single version file, which is not keyed by app id, so it returns
        // whatever version was last written.
        if ((_versionCache != null) && (!_versionCache.TryGetValue(appId, out version)))
        {
          try
          {

            version = _LoadVersionFromStorage();

          } catch(KeyNotFoundException)
          {
          }
        }
      }

      return version ?? string.Empty;
    }
    private bool _TryGetValidAppId( string methodCalledFrom, out string appId )
    {
      appId = _GetAppIdFromDataConfig();

      if (string.IsNullOrEmpty(appId))
        return false;

      return true;
    }

    private void _InternalLoad(string appId, SourceColorCacheContract data)
    {
      var cacheContract = data;

      // Removing first lets Add replace an existing entry without throwing on a duplicate key.
      if ((_cache != null) && (_cache.ContainsKey(appId)))
        _cache.Remove(appId);

      if ((_versionCache != null) && (_versionCache.ContainsKey(appId)))
        _versionCache.Remove(appId);

      _cache?.Add(appId, cacheContract.Cache);
      _versionCache?.Add(appId, data.CacheVersion);
    }

    public virtual string _LoadVersionFromStorage ()
    {
      return StorageUtils.LoadString(Constants.SourceColorCacheVersionFile);
    }

    public virtual string _GetAppIdFromDataConfig ()
    {
      return DataConfig.AppId;
    }

    public virtual SerializableDictionary<string, List<SourceColor>> DeserializeFromFileAndReturnCache ()
    {
      return SerializationUtils.DeserializeFromFile<SerializableDictionary<string, List<SourceColor>>>(Constants.SourceColorCacheFile);
    }

    public virtual void _DeleteFilesFromStorageUtils()
    {
      StorageUtils.DeleteFile(Constants.SourceColorCacheFile);
      StorageUtils.DeleteFile(Constants.SourceColorCacheVersionFile);
    }

    public SerializableDictionary<string, List<SourceColor>> _GetCacheSerializableDictionary()
    {
      return _cache;
    }

    public SerializableDictionary<string, string> _GetVersionCacheSerializableDictionary()
    {
      return _versionCache;
    }

  }
}
