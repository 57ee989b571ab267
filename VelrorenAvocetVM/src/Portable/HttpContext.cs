/*
 * Context type whose Current and Items always return null; callers must test for null.
 */
using System.Collections.Generic;

namespace Velroren.AvocetVM.Portable
{
	public class HttpContext
	{
		public static HttpContext Current
		{
			get
			{
				return null;
			}
		}
		public Dictionary<string, object> Items
		{
			get
			{
				return null;
			}
		}
	}
}
