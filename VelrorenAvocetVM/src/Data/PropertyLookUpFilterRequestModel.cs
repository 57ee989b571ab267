/*
 * Carries a single PropertyLookUp without any filter array. It stays null until set.
 */
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	public class PropertyLookUpFilterRequestModel
	{
		public PropertyLookUp ItemPropertyFilterEntry { get; set; }
	}
}
