using System.Globalization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Config;

namespace Velroren.AvocetVM.Client.Shell {
    /// <summary>
    /// Cache for properties of the <see cref="IApplicationState"/> which are shareable amongst all implementations of IShell
    /// </summary>
    public class ApplicationStateProvider {

        /// <summary>
        /// Provider class for <see cref="IApplicationState"/> which is shared by all implementations and servers as the caching
        /// mechanism
        /// </summary>
        private class SharedApplicationState : ObservableObject, IApplicationState {
            public SharedApplicationState() { 
                
                // Only initialize shared application properties when the first instance is constructed
                this.ZoomLevel = 1;
                this.IsLoadedFromSettings = false;
            }

            /// <summary>
            /// Shared by every shell through the single static instance, so one shell's zoom change
            /// shows in all of them.
            /// </summary>
            private double _zoomLevel;
            public double ZoomLevel { 
                get { return _zoomLevel; }
                // The property name is passed as an empty string rather than "ZoomLevel", so
                // change listeners are not given which property changed.
                set { SetPropertyValue(ref _zoomLevel, value, "");}
            }

            /// <summary>
            /// Set only by the provider constructor once preferences have been read; while false,
            /// each new provider tries loading again.
            /// </summary>
            public bool IsLoadedFromSettings { get; set; }
        }

        /// <summary>
        /// In process only cache for storing the singleton instance of <see cref="IApplicationState"/> shared by all IShell
        /// implementations, alternatively server side options could be put in place instead (ex. ASP.net sessions)
        /// </summary>
        static readonly SharedApplicationState SharedState = new SharedApplicationState();

        /// <summary>
        /// <see cref="IApplicationState"/> which is shared amongst all IShell implementations
        /// </summary>
        public IApplicationState ApplicationState { get { return SharedState; } }

        /// <summary>
        /// Constructor initializes properties of <see cref="SharedState"/> the first time it is constructed
        /// </summary>
        public ApplicationStateProvider() {

            // Only initialize shared application properties when the first instance is constructed
            if (SharedState.IsLoadedFromSettings) { return; }

            //If user settings cache is not assigned, then there is no further loading to be done
            if (!UserSettingsCache.IsConfigDocAssigned) { return; }

            // Parsed with the invariant culture so a stored "1.5" reads the same whatever the
            // device culture is.
            var level = UserSettingsCache.GetPreferenceValue("ShellZoomLevel").ToNullableDouble(CultureInfo.InvariantCulture);
            // A missing, unparsable or negative preference leaves the current zoom (1 by default);
            // zero is accepted.
            if (level.HasValue && level.Value >= 0) { SharedState.ZoomLevel = level.Value; }

            // Set only when a preference document was assigned, so a provider built before the
            // settings cache is ready does not block a later load.
            SharedState.IsLoadedFromSettings = true;
        }
    }
}
