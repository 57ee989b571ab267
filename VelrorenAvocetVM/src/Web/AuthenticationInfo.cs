/*
 * A plain mutable holder of three string settings, with no checks or behaviour.
 */
using System;
namespace Velroren.AvocetVM.Web
{
    public class AuthenticationInfo
    {
        public string Type { get; set; }

        public string Tenant { get; set; }

        public string Audience { get; set; }
    }
}
