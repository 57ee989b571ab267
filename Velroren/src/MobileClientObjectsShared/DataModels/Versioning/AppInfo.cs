/*
 * Describes one app release: its version, the API version it supports, and the features it lists,
 * each with an enabled flag.
 */
using System.Collections.Generic;

namespace MobileClientObjectsShared.DataModels.Versioning
{
    public class AppInfo
    {
        public string Version { get; set; }
        public string SupportedAPIVersion { get; set; }
        public List<Feature> Features { get; set; }
    }

    public class Feature
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public bool IsEnable { get; set; }
    }
}
