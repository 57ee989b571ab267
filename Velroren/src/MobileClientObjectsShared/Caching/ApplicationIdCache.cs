/*
 * Keeps process-wide static lists of application ids with display names and of per-application
 * feature settings, which are read back to decide per-app options. SetApplicationIdsAndFeatures
 * fills both lists. ResetApplicationIds clears both, after which GetApplicationIds reseeds the id
 * list from LastApplicationId and the feature getters fall back to their defaults.
 * WriteToLocalCache and LoadFromLocalCache copy only the id list to and from settings.
 */
using System.Collections.Generic;
using System.Linq;
using Velroren.AvocetVM.Client.Mobile.Settings;
using Velroren.AvocetVM.Utilities;
using TinyIoC;

namespace MobileClientObjectsShared.Caching
{
  public class ApplicationIdCache
  {
    #region Variables

    private static List<StringPair> _applicationIds;
    private static List<KeyValuePair<string, List<KeyValuePair<string, string>>>> _applicationIdAndFeaturesList;

    #endregion

    #region Public Static Methods

    public static IList<StringPair> GetApplicationIds()
    {
      // Lazy seed: with no list yet, the only entry is the last used application id; if the
      // settings service resolves to null, null is returned.
      if (_applicationIds == null)
      {
        var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

        if (settingsService != null)
        {
          _applicationIds = new List<StringPair>
          {
            settingsService.LastApplicationId
          };

          return _applicationIds;
        }
      }

      return _applicationIds;
    }

    public static void ResetApplicationIds()
    {
      _applicationIds = null;
      _applicationIdAndFeaturesList = null;
    }

    public static void ApplyApplicationIds(IList<StringPair> applicationIds)
    {
      // Copies the caller's list, so later changes to that list don't reach the cache.
      _applicationIds = new List<StringPair>(applicationIds);
    }

    public static void SetApplicationIdsAndFeatures(IList<KeyValuePair<string, List<KeyValuePair<string, string>>>> applicationIdAndFeaturesList)
    {
      _applicationIdAndFeaturesList = applicationIdAndFeaturesList.ToList();
      _applicationIds = new List<StringPair>();

      foreach (var applicationIdAndFeature in applicationIdAndFeaturesList)
      {
        // A missing description gives FirstOrDefault's default pair with a null Value, so the id
        // serves as its own name: ("app1", [("description","Fleet")]) yields ("app1","Fleet"), and
        // ("app2", []) yields ("app2","app2").
        var applicationName = applicationIdAndFeature.Value.Where(feature => feature.Key.Equals("description")).FirstOrDefault().Value;
        if (applicationName == null)
        {
          applicationName = applicationIdAndFeature.Key;
        }
        _applicationIds.Add(new KeyValuePair<string, string>(applicationIdAndFeature.Key, applicationName));
      }
    }

    public static void WriteToLocalCache()
    {
      var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

      if (settingsService != null)
      {
        settingsService.ApplicationIds = _applicationIds;
      }
    }

    public static bool LoadFromLocalCache()
    {
      var settingsService = TinyIoCContainer.Current.Resolve<ISettingsService>();

      if (settingsService != null)
      {
        _applicationIds = settingsService.ApplicationIds;
        // Returns true once the service exists, even if its stored ApplicationIds is null.
        return true;
      }

      return false;
    }

    #endregion

    #region Public Methods

    public static bool GetIsPasswordSaveAllowed(string appId)
    {
      var appIdFeaturesList = _applicationIdAndFeaturesList;
      // An unknown app or an absent flag leaves value null and the result true; only a
      // case-insensitive "false" turns saving off. Feature keys match case-sensitively.
      var value = appIdFeaturesList?.Where(applicationIdAndFeature => applicationIdAndFeature.Key.Equals(appId)).FirstOrDefault().Value?.Where(feature => feature.Key.Equals("allowSavePassword")).FirstOrDefault().Value;
      if (value != null && value.ToLower().Equals("false"))
      {
        return false;
      }
      return true;
    }
    public static bool GetEnforceSSLCheck(string appId)
    {
      var appIdFeaturesList = _applicationIdAndFeaturesList;
      var value = appIdFeaturesList?.Where(applicationIdAndFeature => applicationIdAndFeature.Key.Equals(appId)).FirstOrDefault().Value?.Where(feature => feature.Key.Equals("EnforceSSLCheck")).FirstOrDefault().Value;
      if (value != null && value.ToLower().Equals("false"))
      {
        return false;
      }
      return true;
    }

    public static bool GetUseSmallUnitForFilter(string appId)
    {
      var appIdFeaturesList = _applicationIdAndFeaturesList;
      var value = appIdFeaturesList?.Where(applicationIdAndFeature => applicationIdAndFeature.Key.Equals(appId)).FirstOrDefault().Value?.Where(feature => feature.Key.Equals("useSmallUnitforFilter")).FirstOrDefault().Value;
      // Unlike the two flags above, this defaults to false and needs a case-insensitive "true".
      if (value != null && value.ToLower().Equals("true"))
      {
        return true;
      }
      return false;
    }

    #endregion

  } // class ApplicationIdCache
} // namespace MobileClientObjectsShared.Caching
