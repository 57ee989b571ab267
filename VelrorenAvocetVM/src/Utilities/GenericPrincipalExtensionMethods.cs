/*
 * Reads a principal's role names by lazily yielding the Value of each claim whose type is the
 * standard identity role claim type, re-evaluated on every enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;

namespace Velroren.AvocetVM.Utilities
{
    public static class GenericPrincipalExtensionMethods
    {
        public static IEnumerable<string> GetRoles(this GenericPrincipal principal)
        {
            return from claim in principal.Claims
                      where claim.Type == @"http://schemas.microsoft.com/ws/2008/06/identity/claims/role"
                      select claim.Value;
        }
    }
}
