/*
 * Declares Android screen host state: delete availability and progress, dirty and initialized
 * flags, a write-only container link, and a call to set view constraints.
 */
using Android.Views;

namespace AvocetMobile.Shell.ScreenHosts
{
    public interface IScreenHostAndroid
    {

        bool IsDeleteEnabled { get; set; }

        bool IsDeleteOperationInProgress { get; set; }

        IScreenHostContainer RecordDetailsHostFragment { set; }

        bool IsDirty { get; }

        bool IsHostFullyInitialized { get; }

        void SetHostViewConstraints();
    }
}
