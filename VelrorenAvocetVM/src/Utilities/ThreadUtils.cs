/*
 * Keeps a principal in one static field shared by every thread, separate from
 * Thread.CurrentPrincipal, and routes culture settings to the default thread cultures.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq.Expressions;
using System.Security.Principal;
using System.Threading;

namespace Velroren.AvocetVM.Utilities
{
    public static class ThreadUtils
    {
        private static IPrincipal _principal;

        public static string GetCurrentPrincipalName()
        {
            if (CurrentPrincipal != null && CurrentPrincipal.Identity != null)
            {
                return CurrentPrincipal.Identity.Name;
            }
            return null;
        }

        public static CultureInfo CurrentCulture
        {
            get { return CultureInfo.CurrentCulture; }
            // Sets both default thread cultures, not the calling thread's current culture that the
            // getter reads.
            set
            {
                CultureInfo.DefaultThreadCurrentCulture = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
            }
        }


        /// <summary>
        /// Both accessors go through CurrentCulture, so this property reads and writes the same
        /// culture as CurrentCulture.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public static CultureInfo CurrentUICulture
        {
            get { return CurrentCulture; }
            set { CurrentCulture = value; }
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public static IPrincipal CurrentPrincipal
        {
            get
            {
                return _principal;
            }

            set
            {
                _principal = value;
            }
        }

        /// <summary>
        /// Needs CurrentPrincipal to be set; unlike GetCurrentPrincipalName, it does not check for
        /// null.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations")]
        public static IIdentity Identity
        {
            get
            {
                return CurrentPrincipal.Identity;
            }
        }

        /// <summary>
        /// Assigns the app domain's thread principal only when the value differs from
        /// Thread.CurrentPrincipal, and discards any exception raised while doing so.
        /// </summary>
        static void QuietlySetThreadPrincipal(IPrincipal value)
        {
            try
            {
                if (Thread.CurrentPrincipal != value)
                {
                    AppDomain.CurrentDomain.SetThreadPrincipal(value);
                }
            }
            catch
            {
            }
        }

    }
}
