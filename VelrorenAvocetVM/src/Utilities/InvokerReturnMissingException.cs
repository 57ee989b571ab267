/*
 * Signals that an expected InvokerReturn could not be found.
 */
using System;

namespace Velroren.AvocetVM.Utilities
{
    public class InvokerReturnMissingException : Exception
    {
        public InvokerReturnMissingException() : base("InvokerReturn could not be found") { }
    }
}
