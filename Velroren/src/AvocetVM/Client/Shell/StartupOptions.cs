using System;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using System.Xml.Linq;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// Options for driving the startup of the Shell and its elements.
    ///          Values that are within this class must be settable via properties,
    ///          and must have 'setter' to maintain the serialization/deserialization manner,
    ///          which means this class would be able to load from cached file only if each
    ///          value of the class exposed a setter/seeter method.
    /// </summary>
    public class StartupOptions {

        /// <summary>
        /// Never null or empty after construction, because both the constructor and the
        /// StartupCulture setter fall back to DefaultCulture.
        /// </summary>
        private string _startupCulture;

        /// <summary>
        /// Contruct a <see cref="StartupOptions"/> class to hold
        /// the current options.
        /// </summary>
        public StartupOptions() {

            // Initialize culture to the default culture of application
            _startupCulture = StartupOptions.DefaultCulture;
        }

        /// <summary>
        /// Default culture for the application.
        /// </summary>
        public static string DefaultCulture = "en-US";

        /// <summary>
        /// A single avocet skin to be used to create a quick-start <see cref="Shell"/> that
        /// is only supporting only the assembly of the skin
        /// </summary>
        public Client.Themes.AvocetSkin Skin { get; set; }

        /// <summary>
        /// Culture under which the shell was run, if null or empty string is assigned, then the DefaultCulture "en-US" is used
        /// </summary>
        public string StartupCulture {
            [DebuggerStepThrough]
            get { return _startupCulture; }
            // Assigning null or "" stores "en-US" (the DefaultCulture), so the getter never
            // returns an empty value.
            set {
                var culture = value;
                if (string.IsNullOrEmpty(culture)) { //if culture is null or empty
                    culture = StartupOptions.DefaultCulture;
                }

                if (_startupCulture != culture) {
                    _startupCulture = culture;
                }
            }
        }

        /// <summary>
        /// Load a previously saved options from a cached file on disk.
        /// </summary>
        public static StartupOptions LoadFromCache() {
            // Stays null when the file is missing or cannot be read or deserialized, which selects
            // the defaults below.
            StartupOptions options = null;

            try {
                if (StorageUtils.FileExists(Constants.StartupDataFile)) {
                    XElement root = null;
                    // Nothing is parsed when loading fails; an empty or malformed file throws here
                    // and is swallowed by the catch.
                    StorageUtils.LoadFile(Constants.StartupDataFile, fs => { root = XElement.Load(fs); });
                    options = root.Deserialize<StartupOptions>();
                }
            } catch (Exception) { } // We tolerate failures for reading from the cache

            // Deserializing can also yield null, so defaults are used in that case too.
            if (options == null) {
                options = new StartupOptions();
            }

            // If the Skin object of the StartupOptions is not provided, use current application theme to fill the
            // value, so those clients would not need to call save a Skin object to the cache file
            if (options.Skin == null) {
                // Filled on every load, so a later SaveToCache writes the current theme skin even
                // if none was saved before.
                options.Skin = Client.Themes.AvocetTheme.CurrentSkin;
            }

            return options;
        }

        /// <summary>
        /// Saves the current options to a cached file on disk.
        /// </summary>
        public void SaveToCache() {
            XElement root = this.SerializeToElement();
            // Failures here are not caught, unlike LoadFromCache, so callers see storage or
            // serialization errors.
            StorageUtils.SaveFile(Constants.StartupDataFile, root.Save);
        }

        /// <summary>
        /// Set current thread the application would run under same culture as provided by this
        /// StartupOptions instance
        /// </summary>
        public void ApplyCulture() {
            // Passes the stored culture string to CultureUtils, which produces the culture given
            // to ThreadUtils.CurrentCulture.
            ThreadUtils.CurrentCulture = CultureUtils.GetCorrectedCulture(_startupCulture); 
        }
    }
}
