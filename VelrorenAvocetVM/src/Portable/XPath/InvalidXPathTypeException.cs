/*
 * Declares an exception type with only a parameterless constructor and no data.
 */
using System;

namespace Velroren.AvocetVM.Portable.XPath
{
	public class InvalidXPathTypeException : Exception
	{
		public InvalidXPathTypeException()
		{
		}
	}
}
