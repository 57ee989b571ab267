/*
 * An exception that carries no message or data; only its type distinguishes it.
 */
using System;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class SoftStopException : Exception
	{
		public SoftStopException ()
		{
		}
	}
}
