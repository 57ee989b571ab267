/*
 * A serializable error record whose code, warning flag and message are data-contract members;
 * ToString returns only the message.
 */
using System;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Utilities
{
	[DataContract]
	[Serializable]
	public class ErrorInfo
	{

		[DataMember]
		public string ErrorCode { get; set; }

		[DataMember] 
		public bool IsWarning { get; set; }

		[DataMember]
		public string ErrorMessage { get; set; }

		public override string ToString()
		{
			return ErrorMessage;
		}
    }
}
