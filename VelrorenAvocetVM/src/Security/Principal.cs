/*
 * Wraps GenericPrincipal around the custom Identity and adds static accessors for the id, user
 * name and item id of the current thread's principal. These accessors read it through ThreadUtils
 * and return an empty string when the identity is absent or not of the custom type.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Security.Claims;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Security
{
	[Serializable]
	public class Principal : GenericPrincipal
	{

        /// <summary>
        /// Uses an Identity built from empty strings, which GenericIdentity accepts where null
        /// would throw, and no roles.
        /// </summary>
        public Principal()
            : base(new Identity("", "", "","",""), new string[] { })
        {

        }
		public Principal(IIdentity identity, string[] roles) : base(identity, roles)
        { }

        public Principal(IIdentity identity)
            : base(identity, new string[] {})
        { }

		/// <summary>
		/// Returns a new principal with the same identity and exactly the given roles; the roles of
		/// this instance are not copied, and this instance is left unchanged.
		/// </summary>
		public Principal AddRoles(List<string> roles)
		{
			return new Principal(Identity, roles.ToArray());
		}

        public static string CurrentId
        {
            get
            {
                string strId = string.Empty;
                if (ThreadUtils.Identity != null)
                {
                    strId = ThreadUtils.Identity.Name;
                }

                return strId;
            }
        }

		public static string CurrentUserName
		{
			get
			{
				string strUrName = "";
				Identity identity = ThreadUtils.CurrentPrincipal.Identity as Identity;
				if (identity != null)
				{
					strUrName = identity.UserName;
				}

				return strUrName;
			}
		}

		public static string CurrentUserItemId
		{
			get
			{
				string strUserItemId = "";
				// Both the principal and its identity are checked, so a missing principal or a
				// plain GenericIdentity gives an empty string.
				IPrincipal principal = ThreadUtils.CurrentPrincipal;
				if (principal != null)
				{
					Identity identity = principal.Identity as Identity;
					if (identity != null)
					{
						strUserItemId = identity.UserItemId;
					}
				}

				return strUserItemId;
			}

		}
	}
}
