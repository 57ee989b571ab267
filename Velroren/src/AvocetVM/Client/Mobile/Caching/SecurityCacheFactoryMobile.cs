using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;
using System.Collections.Generic;

namespace Velroren.AvocetVM.Client.Mobile.Caching
{
	/// <summary>
	/// Represents the implementation of a factory for creating a security cache. This is mobile implementation.
	/// </summary>
	public class SecurityCacheFactoryMobile : SecurityCacheFactoryBase
	{
		/// <summary>
		/// A read only user role that is going to be returned unconditionally for everyone.
		/// </summary>
		private const string ReadOnlyRoleName = "Read Only User";

		/// <summary>
		/// Gets the read only roles.
		/// </summary>
		/// <param name="userItemId">The user item identifier. Will not be used.</param>
		/// <returns>List of roles that are considered to be read only.</returns>
		public override List<string> GetReadOnlyRoles(string userItemId)
		{
			// Every user receives the same single read-only role, whatever userItemId is passed. A
			// new list is built on each call, so callers may change it.
			return new List<string>
			{
				ReadOnlyRoleName
			};
		}
	}
}
