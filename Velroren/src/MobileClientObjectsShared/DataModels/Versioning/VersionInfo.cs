/*
 * Holds a list of AppInfo release descriptions.
 */
using System.Collections.Generic;

namespace MobileClientObjectsShared.DataModels.Versioning
{
    public class VersionInfo
    {
        public List<AppInfo> AppInfoList { get; set; }
    }
}
