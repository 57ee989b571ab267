/*
 * Guard extensions that throw on bad arguments. The string overload rejects null and empty with
 * ArgumentException, while the object overload rejects only null. A string variable typed as
 * object gets only the null check. DebuggerHidden keeps the debugger from stepping into either
 * method.
 */
using System;
using System.Text;
using System.Diagnostics;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.Utilities
{
    public static class Enforce
    {
        [DebuggerHidden]
        public static void ArgumentIsNotNull(this string value, string argument)
        {
            if (string.IsNullOrEmpty(value))
            {
                throw new ArgumentException(ResMgr.GetString("Utilities.Enforce.ArgumentException", "String should not be empty"), argument);
            }
        }

        [DebuggerHidden]
        public static void ArgumentIsNotNull(this object value, string argument)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argument);
            }
        }
    }
}
