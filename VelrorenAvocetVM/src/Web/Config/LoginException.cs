/*
 * Serializable exception carrying only a message; the protected constructor rebuilds it during
 * runtime deserialization.
 */
using System;
using System.Runtime.Serialization;


namespace Velroren.AvocetVM.Web.Config
{
	[Serializable]
	public class LoginException : Exception
		{
			public LoginException()
			{
			}
			
			public LoginException(string message)
				: base(message)
			{
			}

			protected LoginException(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
			}
		}
}
