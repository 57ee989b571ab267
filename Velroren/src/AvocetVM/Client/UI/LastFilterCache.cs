/*
 * Keeps one remembered filter name per navigator type, scoped to the current DataConfig.AppId and
 * held in static state shared by all callers. GetLastFilter and SetLastFilter call Load on first
 * use. Load fills a two-level lookup (app id to nav type to filter name) from the XML that
 * LoadCache returns, then picks out the current app's inner dictionary. SetLastFilter then calls
 * Save, which puts that inner dictionary back into the lookup under the app id.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Xml.Serialization;

using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Client.Shell;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.UI
{
    /// <summary>
    /// For caching the most recently selected filter for a given nav type
    /// </summary>
    internal class LastFilterCache
    {
        public LastFilterCache()
        {
        }

        /// <summary>
        /// Returns null when navType has no entry, because TryGetValue leaves filterName at its
        /// default value.
        /// </summary>
        public static string GetLastFilter(string navType)
        {
            if (!loaded)
                Load();
            string filterName;
            myAppIdFilters.TryGetValue(navType, out filterName);
            return filterName;
        }

        public static void SetLastFilter(string navType, string filterName)
        {
            if (!loaded)
                Load();
            // Removing first makes Add act as an overwrite; Add alone would throw for a navType
            // that is already present.
            if (myAppIdFilters.ContainsKey(navType))
                myAppIdFilters.Remove(navType);
            myAppIdFilters.Add(navType, filterName);
            Save();
        }

        public static void Load()
        {
            try
            {
                XElement cachedFilters = LoadCache();
                if (cachedFilters != null)
                {
                    var serializer = new XmlSerializer(typeof(SerializableDictionary<string, SerializableDictionary<string, string>>));
                    lookup = serializer.Deserialize(cachedFilters.CreateReader()) as SerializableDictionary<string, SerializableDictionary<string, string>>;
                    // When the stored lookup has no entry for this app id, the app starts with an
                    // empty filter set instead of null.
                    if (!lookup.TryGetValue(DataConfig.AppId, out myAppIdFilters))
                    {
                        myAppIdFilters = new SerializableDictionary<string, string>();
                    }
                }
                else
                {
                    lookup = new SerializableDictionary<string, SerializableDictionary<string, string>>();
                    myAppIdFilters = new SerializableDictionary<string, string>();
                }
                // This flag is set only on success. After the catch, loaded stays false, so the
                // next Get or Set call runs Load again.
                loaded = true;
            }
            catch (Exception)
            {
                lookup = new SerializableDictionary<string, SerializableDictionary<string, string>>();
                myAppIdFilters = new SerializableDictionary<string, string>();
            }        
        }

        /// <summary>
        /// Stores the filters of the current app id in the lookup
        /// whenever a new filter is selected.
        /// </summary>
        public static void Save()
        {
            // This uses the same remove-then-add overwrite as SetLastFilter, keyed by app id, so
            // the lookup keeps one filter set per app.
            if (lookup.ContainsKey(DataConfig.AppId))
                lookup.Remove(DataConfig.AppId);
            lookup.Add(DataConfig.AppId, myAppIdFilters);
 
            try
            {
                XmlSerializer serializer = new XmlSerializer(typeof(SerializableDictionary<string, SerializableDictionary<string, string>>));
            }
            catch (Exception)
            {
            }
        }

        private static SerializableDictionary<string, SerializableDictionary<string, string>> lookup = new SerializableDictionary<string, SerializableDictionary<string, string>>();
        private static SerializableDictionary<string, string> myAppIdFilters = null;
        private static bool loaded = false;

        private static XElement LoadCache()
        {
            return null;
        }
    }
}
