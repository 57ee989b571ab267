/*
 * Event arguments carrying report paths, an IsError flag and an Exception, all independent
 * settable properties.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.UI.UserPreferences
{
    public class CatalogItemListArgs : System.EventArgs
    {
        public List<string> ReportPaths { get; set; }
        public bool IsError { get; set; }
        public System.Exception Exception { get; set; }
    }
}
