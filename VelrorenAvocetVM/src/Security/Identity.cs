/*
 * Carries a signed-in user's display name, profile code and item id alongside the id and
 * authentication type kept by GenericIdentity; the values are set once in the constructor and
 * exposed read-only.
 */
using System;
using System.Security.Principal;

namespace Velroren.AvocetVM.Security
{
	[Serializable]
	public class Identity : GenericIdentity
	{
		string userName = "";
		string userProfileCode = "";
		string userItemId = "";

		public Identity(string id, string userName, string userItemId, string authType, string profileCode) : base(id, authType)
		{
			this.userName = userName;
			this.userItemId = userItemId;
			this.userProfileCode = profileCode;
		}

		public string UserName 
		{
			get 
			{
				return userName;
			}
		}

		public string UserProfileCode
		{
			get
			{
				return userProfileCode;
			}
		}

		public string UserItemId
		{
			get
			{
				return userItemId;
			}
		}
	}
}
