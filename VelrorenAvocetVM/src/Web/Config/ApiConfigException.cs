/*
 * Serializable exception that wraps an inner exception with a message; the protected constructor
 * rebuilds it during runtime deserialization.
 */
using System;
using System.Runtime.Serialization;


namespace Velroren.AvocetVM.Web.Config
{
	[Serializable]
	public class ApiConfigException : Exception
		{
			public ApiConfigException()
			{
			}

			public ApiConfigException(string message, Exception ex)
				: base(message, ex)
			{
			}

			protected ApiConfigException(SerializationInfo info, StreamingContext context)
				: base(info, context)
			{
			}
		}
}
