/*
 * Exception that adds nothing to the base Exception; it only passes on a message and, optionally,
 * an inner exception.
 */
using System;

namespace Velroren.AvocetVM.Utilities
{
    public class VmLogicalException : Exception
    {
		public VmLogicalException(string message) : base(message) { }

		public VmLogicalException(string message, Exception innerException) : base(message, innerException) { }
    }
}
