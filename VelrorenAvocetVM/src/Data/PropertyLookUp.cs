/*
 * Implements IPropertyLookUp with three plain string auto-properties for type, property and value.
 * They have no validation and start as null.
 */
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Security;


namespace Velroren.AvocetVM.Data
{
	public class PropertyLookUp : IPropertyLookUp
	{
		public string LookUpType { get; set; }

		public string LookUpProperty { get; set; }

		public string LookUpValue { get; set; }
	}
}
