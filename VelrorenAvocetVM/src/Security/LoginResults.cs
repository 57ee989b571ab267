/*
 * Collects the outcome of one login attempt: its status, the entry point used, the authentication
 * header, any new culture and principal, and a status message for the UI.
 */
using Velroren.AvocetVM.UI;
using System;
using System.Security.Principal;

namespace Velroren.AvocetVM.Security
{
    public class LoginResults
    {
#region Ctor
        public LoginResults()
        {
            // The status starts as LoginOK, so a failing login path must overwrite it.
            LoginStatus = LoginResultStatus.LoginOK;
        }
#endregion Ctor

        /// <summary>
        /// What entry point was used to login to AVOCET VM
        /// </summary>
        public String EntryPoint { get; set; }

        /// <summary>
        /// To store VmAuthenticationHeader
        /// </summary>
        public VmAuthHeader vmAuthHeaderLogin { get; set; }

        public LoginResultStatus LoginStatus;
        public String NewCulture;
        public IPrincipal NewPrincipal;
        StatusMessageEventArgs _statusMessage;
        public StatusMessageEventArgs StatusMessage
        {
            // DebuggerStepThrough makes the debugger step over these trivial accessors.
            [System.Diagnostics.DebuggerStepThrough]
            get 
            {
                return _statusMessage;
            }
            [System.Diagnostics.DebuggerStepThrough]
            set
            {
                _statusMessage = value;
            }
        }
    }
}
