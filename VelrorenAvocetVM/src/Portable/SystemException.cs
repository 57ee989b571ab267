/*
 * Serializable exception; the parameterless form uses the text Arg_SystemException as its message,
 * and the others pass their arguments to Exception.
 */
using System;

namespace Velroren.AvocetVM.Portable
{
	[Serializable]
	public class SystemException : Exception
	{
		public SystemException()
			: base("Arg_SystemException")
		{
		}
		public SystemException(string message)
			: base(message)
		{
		}
		public SystemException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
