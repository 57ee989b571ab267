using System;
using System.Collections.Generic;
using System.Linq;

namespace Velroren.AvocetVM.Portable
{
	/// <summary>
	/// Lists the names or values of an enum value's own type. The generic form casts each value to
	/// T while building the list, so a T the values cannot be cast to fails there.
	/// </summary>
	public static class EnumExtensions
	{
		public static string[] GetNames(this Enum e)
		{
			return System.Enum.GetNames(e.GetType());
		}

		public static Array GetValues(this Enum e)
		{
			return Enum.GetValues(e.GetType());
		}

		public static List<T> GetValues<T>(this Enum e)
		{
			return Enum.GetValues(e.GetType()).Cast<T>().ToList<T>();
		}
	}
}
