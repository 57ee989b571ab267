/*
 * Supplies fixed names as read-only static properties: cache and store identifiers returned as
 * literals, local file names built by prefixing UserDataPath, and one JSON media type string. The
 * class holds no state and needs no setup. Each getter is evaluated again on every read, so a
 * change to the UserDataPath getter reaches every file name built from it without any other edit.
 */
namespace Velroren.AvocetVM.Utilities
{
    public class Constants
    {
        /// <summary>
        /// This is the prefix for every File and Path property below. It is joined by plain string
        /// concatenation, so no directory separator is inserted between it and the file name.
        /// </summary>
        static public string UserDataPath { get { return ""; } }

        /// <summary>
        /// The names from here through AdalTokenCache are returned as bare literals and are not
        /// built from UserDataPath, so changing that prefix leaves them as they are.
        /// </summary>
        static public string AkavacheCacheName { get { return "AvocetCache"; } }

        static public string MobileLegacyCacheDB { get { return "SQLiteLegacyCache"; } }

        static public string TransactionDataCache { get { return "TransactionDataCache"; } }

        static public string RawStopDataCache { get { return "RawStopDataCache"; } }

        static public string RouteAndStopCache { get { return "RouteAndStopCache"; } }

        static public string ReferenceItemCache { get { return "ReferenceItemCache"; } }
        static public string SaveQueue { get { return "SaveQueue"; } }

        static public string AdalTokenCache { get { return "AdalTokenCache"; } }

        /// <summary>
        /// Each file-name getter concatenates on every call, so a read returns a newly built string
        /// rather than a stored value.
        /// </summary>
        static public string StartupDataFile { get { return UserDataPath + @"VmStartupData.txt"; } }

        static public string LoginDataFile { get { return UserDataPath + @"VmLoginData.txt"; } }

        /// <summary>
        /// Unlike the neighbouring names, this one has no file extension.
        /// </summary>
        static public string SqlDiagnosticEventSourcePath { get { return UserDataPath + @"SqlDiagnosticEventSource"; } }
        
        static public string LastFilterFile { get { return UserDataPath + @"VmLastFilterCache.txt"; } }

        static public string LastUserGroupFile { get { return UserDataPath + @"VmLastUserGroupCache.txt"; } }

        static public string CodeListCacheFile { get { return UserDataPath + @"VmCodeListCache.txt"; } }

        static public string ConfigXmlCacheFile { get { return UserDataPath + @"VmConfigXmlCache.txt"; } }

        static public string ItemTypeDefCacheFile { get { return UserDataPath + @"VmItemTypeDefCache.txt"; } }
        /// <summary>
        /// Each version-file name is paired with the cache file just above it. The two names differ
        /// only by the Version text inserted before .txt, for example VmItemTypeDefCache.txt and
        /// VmItemTypeDefCacheVersion.txt.
        /// </summary>
        static public string ItemTypeDefCacheVersionFile { get { return UserDataPath + @"VmItemTypeDefCacheVersion.txt"; } }

        static public string ItemSubTypeDefCacheFile { get { return UserDataPath + @"VmItemSubTypeDefCache.txt"; } }
        static public string ItemSubTypeDefCacheVersionFile { get { return UserDataPath + @"VmItemSubTypeDefCacheVersion.txt"; } }


        static public string UnitConverterCacheFile { get { return UserDataPath + @"VmUnitConverterCache.txt"; } }
        static public string UnitConverterCacheVersionFile { get { return UserDataPath + @"VmUnitConverterCacheVersion.txt"; } }

        static public string SystemConstantCacheFile { get { return UserDataPath + @"VmSystemConstantCache.txt"; } }
        static public string SystemConstantCacheVersionFile { get { return UserDataPath + @"VmSystemConstantCacheVersion.txt"; } }

        static public string SecurityCacheFile { get { return UserDataPath + @"VmSecurityCache.txt"; } }
        static public string SecurityCacheVersionFile { get { return UserDataPath + @"VmSecurityCacheVersion.txt"; } }

        static public string ResourceCacheFile { get { return UserDataPath + @"VmResourceCache.txt"; } }
        static public string ResourceCacheVersionFile { get { return UserDataPath + @"VmResourceCacheVersion.txt"; } }

        static public string VmWindowLayoutFile { get { return UserDataPath + @"VmWindowLayoutFile.txt"; } }

        /// <summary>
        /// This name uses an .as extension rather than the .txt used by the other file names.
        /// </summary>
        static public string RestoreSnapshotFile { get { return UserDataPath + @"AvocetSnapshotFile.as"; } }

        static public string UiConfigCacheFile { get { return UserDataPath + @"UiConfigCache.txt"; } }
        static public string UiConfigCacheVersionFile { get { return UserDataPath + @"UiConfigCacheVersion.txt"; } }

        /// <summary>
        /// This is a media type string, not a path, and it does not use UserDataPath. The +json
        /// suffix marks a vendor type that is structured as JSON.
        /// </summary>
        static public string AvocetJsonContentType { get { return @"application/vnd.velroren.avocetvm+json"; } }

        static public string SourceColorCacheFile { get { return UserDataPath + @"SourceColorCacheFile.txt"; } }
        /// <summary>
        /// Here Version is inserted before File, giving SourceColorCacheVersionFile.txt. So this
        /// name cannot be derived from SourceColorCacheFile by the same change that links the
        /// earlier pairs.
        /// </summary>
        static public string SourceColorCacheVersionFile { get { return UserDataPath + @"SourceColorCacheVersionFile.txt"; } }
    }
}
