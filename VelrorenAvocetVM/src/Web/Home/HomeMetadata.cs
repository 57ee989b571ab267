/*
 * Data contracts for a metadata file: a list of invokable methods plus a list of errors, each
 * error tied to a line, position and element. A method is either a plain URI, a redirect to
 * another target, or a reflection call named by assembly, class and method, with string parameters
 * and a return description.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

// HomeMetadata classes for metadata file

namespace Velroren.AvocetVM.Web.Home
{
	[DataContract]
	public class MetadataError
	{
		[DataMember(Order = 1)]
		public int LineNumber { get; set; }
		[DataMember(Order = 2)]
		public int LinePosition { get; set; }
		[DataMember(Order = 3)]
		public string Message { get; set; }
		[DataMember(Order = 4)]
		public string Element { get; set; }
	}

	[DataContract]
	public class Metadata
	{
		[DataMember(Order = 1)]
		public List<InvokeMethod> Methods { get; set; }
		[DataMember(Order = 2)]
		public List<MetadataError> Errors { get; set; }
	}

	[DataContract]
	public class InvokeMethod
	{
		[DataMember(Order = 1)]
		public string Uri { get; set; }

	}

	[DataContract]
	public class RedirectMethod : InvokeMethod
	{
		[DataMember(Order = 2)]
		public string RedirectTo { get; set; }
	}

	[DataContract]
	public class ReflectionMethod : InvokeMethod
	{
		/// <summary>
		/// Orders here start at 3, and the base Uri is written before these members.
		/// </summary>
		[DataMember(Order = 3)]
		public string Assembly { get; set; }

		[DataMember(Order = 4)]
		public string Class { get; set; }

		[DataMember(Order = 5)]
		public string Method { get; set; }

		[DataMember(Order = 6)]
		public List<KeyValuePair<string, string>> Params { get; set; }

		[DataMember(Order = 7)]
		public string MethodReturn { get; set; }

	}
}
