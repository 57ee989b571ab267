using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Threading.Tasks;
using Velroren.AvocetVM.Client.UI;

namespace Velroren.AvocetVM.Client.Shell
{
    /// <summary>
    /// Start-up, login, window and argument services exposed by the application shell.
    /// </summary>
    public interface IShellServices
    {
        void ShowSplash();
        /// <summary>
        /// The fade duration controls how long the splash takes to disappear.
        /// </summary>
        void HideSplash (TimeSpan fadeDuration);

        /// <summary>
        /// Changes the initial App Entry Point to a custom one defined within the application rather than the default Mashup Entry Point.
        /// </summary>
        void SetCustomEntryPoint (String entryPoint);

        /// <summary>
        /// Used to simplify the login process.  Immediately after calling <see cref="AcceptLogin"/> or <see cref="RejectLogin"/>
        /// subscribers can use this property to detect if a login was approved.
        /// </summary>
        bool LoginAccepted { get; }

        /// <summary>
        /// Once a user's name and password have been accepted, then the <see cref="AcceptLogin"/> should be used to inform the approval.
        /// </summary>
        void AcceptLogin (IPrincipal principal, string loginName);

        /// <summary>
        /// If a login process is completed yet the user or credentials were not accepted then RejectLogin should be notified.
        /// </summary>
        void RejectLogin (string loginName);

        /// <summary>
        /// Loads the main window; ShowMainWindow presents it, so the two are separate steps.
        /// </summary>
        void LoadMainWindow();

        /// <summary>
        /// Presents or shows the current browser instance. This is an explicit method to give ShowServices more flexibility and to be
        /// used according to the app's app if the usual ApplicationService.Started or ApplicationService.LoginCompleted events are not applicable.
        /// </summary>
        void ShowMainWindow();

        /// <summary>
        /// Presents a standard error dialog for the user to see details of a failure (due to an unhandled exception).
        /// </summary>
        Task ShowErrorAsync(Exception exception);

        void Exit();

        bool IsShuttingDown();

        Object FindPopupWindowView(string name);

        Object FindContentView(string name);

        /// <summary>
        /// Start-up arguments as name and value pairs; a name may appear more than once since this
        /// is an array and not a dictionary.
        /// </summary>
        KeyValuePair<string, string>[] StartupArgs { get; set; }

        void ExtendStartupArgs(string[] args);

        bool IsArgSpecified(string argName);

        /// <summary>
        /// The default value is returned when the argument is not given.
        /// </summary>
        string ArgValue(string argName, string defaultValue);
        void DisableAppServerPollingOnStartup();
    }
}
