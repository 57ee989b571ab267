/*
 * Pairs a FilterEntry array with one PropertyLookUp. Both are plain auto-properties that stay null
 * until assigned.
 */
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	public class FiltersRequestModel
	{
		#region Public Properties

		public FilterEntry[] Filters { get; set; }

		public PropertyLookUp ItemPropertyFilterEntry { get; set; }

		#endregion
	}
}
