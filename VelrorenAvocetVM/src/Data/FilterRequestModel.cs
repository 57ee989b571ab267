/*
 * Holds only an array of FilterEntry objects, which stays null until assigned.
 */
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	public class FilterRequestModel
	{
		public FilterEntry[] Filters { get; set; }
	}
}
