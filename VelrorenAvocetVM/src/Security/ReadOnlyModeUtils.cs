namespace Velroren.AvocetVM.Security
{
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using System.Xml.XPath;
    using Velroren.AvocetVM.Config;

    /// <summary>
    /// Decides which record types, toolbar items and tree screens must be blocked while read-only
    /// mode is on; all checks are case-sensitive except the toolbar one.
    /// </summary>
    public static class ReadOnlyModeUtils
    {
        // Exceptions to the read only mode for 
        // certain type of objects that need to be 
        // updated always regardless of the read only mode
        private static readonly string[] TypesIgnoringReadOnlyMode = new[]
        {
            "SYS_USER_LOG",      // Logging
            "TELEM_",            // Logging, want to keep the TELEM_ prefix 
            "NAV_FILTER"         // Updating what the user is filtering by in the UI shouldn't act as a write operation
        };

        private static readonly string
            [] StringsImplyingCudAccess = new[]                 // The reason this list contains these CRUD implying strings      (and we don't just use a check on the 'access' attribute):
            {                                                   // 1. To match VM etc which use such strings
                "ADD", "ATTACH", "CALCULATE", "CLEAR", "COPY", "DEBUG", "DELETE", "DOWNGRADE", "DUPLICATE", "EDIT", "IMPORT", "NEW", "PASTE", "PROCESS",            
                "RENAME", "REMOVE", "RUNALLOCATION", "SAVE", "START", "STATUSAMDTO", "STATUSPUBTO", "STATUSRAWTO", "STATUSVERTO",
                "UPGRADE", "EXPORT", "SELECTALL"      // 2. To allow build in-build out - when we pass the full list of feathers to a user (and ask to filter here) 
            };                                        // the service will remove the ones that the user doesn't have access to, and we may end up with toolbar 
                                                      // items/tree folders with nothing inside them

        private static readonly string[] ScreensImplyingCudAccess = new[] // Need exceptions for the screens that are not read-only friendly.
            {
                // client 
                "Velroren.AvocetVM.Client.Screens.Common.RowStatusEditorXaml",
                "Velroren.AvocetVM.Client.Screens.Processes",
                "Velroren.AvocetVM.Client.Screens.Replication.SubscriberReplication",        
                "Velroren.AvocetVM.ConfigTools.Screens.VmLoader",                            // config tools
                "Velroren.AvocetVM.OFMClientObjects.BuildOFMProject",                        // OFM
                "Velroren.AvocetVM.OFMClientObjects.DataModelMapping",
                "Velroren.AvocetVM.OGStandard.Client.DiagramWPF.Debugger",                   // and OG ones
                "Velroren.AvocetVM.OGStandard.Client.Screens.AriesInterface.ExportScreenAries",     
                "Velroren.AvocetVM.OGStandard.Client.Screens.AriesInterface.ImportScreenAries"
            };

        /// <summary>
        /// Prefix match, so "TELEM_" exempts every type starting with it. Returns true when no
        /// exemption matches; a null type throws.
        /// </summary>
        public static bool TypeRespectsReadOnlyMode(string type)
        {
            foreach (var typeThatIgnoresReadonlyMode in TypesIgnoringReadOnlyMode)
            {
                if (type.StartsWith(typeThatIgnoresReadonlyMode))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Substring match on the upper-cased id, so any id merely containing a listed word counts,
        /// e.g. "MYADDRESSVIEW" contains "ADD" and returns true.
        /// </summary>
        public static bool ToolbarItemIdContainsStringThatImpliesCudAccess(string toolbarItemId)
        {
            // ToUpper uses the current culture, so an id can upper-case differently under some
            // cultures before matching.
            var toolbarItemIdUpperCase = toolbarItemId.ToUpper();
            foreach (var strImplyingCud in StringsImplyingCudAccess)
            {
                if (toolbarItemIdUpperCase.Contains(strImplyingCud))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true only for a "screen" node whose screen element contains a listed class name;
        /// an unknown tree id, a folder, any other type or a missing screen config all give false.
        /// </summary>
        public static bool TreeNodeScreenConfigImpliesCudAccess(string treeId, XElement vmConfig)
        {
            XElement treeNode = vmConfig.GetTreeNode(treeId);

            if (treeNode == null)
            {
                return false;
            }

            // A tree node without a "type" attribute throws here rather than returning false.
            var type = treeNode.Attribute("type").Value;

            if (type.Equals("folder", StringComparison.CurrentCultureIgnoreCase))
            {
                // No such thing as a folder that implies CUD access at the moment
                return false;
            }

            if (type.Equals("screen", StringComparison.CurrentCultureIgnoreCase))
            {
                // Throws if a screen node has no screenConfig descendant; only the first one is
                // used.
                var screenConfigId = treeNode.Descendants("screenConfig").First().Value;
                var screenConfigNode = vmConfig.GetScreenConfigNode(screenConfigId, false);

                if (screenConfigNode == null)
                {
                    return false;
                }

                // Typed screen configs keep the class name under typeScreen/config; plain ones
                // hold it directly, so the typed path is tried first.
                var screenElement = screenConfigNode.XPathSelectElement("./typeScreen/config/screen") ??
                                    screenConfigNode.XPathSelectElement("./screen");

                if (screenElement != null)
                {
                    foreach (var scr in ScreensImplyingCudAccess)
                    {
                        // Substring test, so a listed name also matches any longer class name that
                        // starts with it or contains it.
                        if (screenElement.Value.Contains(scr))
                        {
                            return true; // make read only and say nothing. 
                        }
                    }
                }
            }
            
            return false;
        }
    }
}
