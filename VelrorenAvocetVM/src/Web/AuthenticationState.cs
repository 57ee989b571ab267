/*
 * A plain mutable holder of string values and a role array; it has no logic, so nothing keeps the
 * values consistent with one another.
 */
using System;

namespace Velroren.AvocetVM.Web
{
    public class AuthenticationState
	{
		public string PrincipalName { get; set; }
		public string[] PrincipalRoles { get; set; }
		public string AppId { get; set; }
        public string SelectedCulture { get; set; }

        public string Guid { get; set; }

        public string UserProfileCode { get; set; }

        public string VmHeaderToken { get; set; }
	}
}
