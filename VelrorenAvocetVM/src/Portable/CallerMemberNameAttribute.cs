/*
 * Parameter-only marker attribute, not inherited, carrying no data or logic.
 */
using System;

namespace Velroren.AvocetVM.Portable
{
	[AttributeUsage(AttributeTargets.Parameter, Inherited = false)]
	public sealed class CallerMemberNameAttribute : Attribute
	{
		public CallerMemberNameAttribute()
		{
		}
	}
}
