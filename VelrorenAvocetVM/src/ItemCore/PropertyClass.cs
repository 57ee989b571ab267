/*
 * A serializable record of a property class: its name, description and base unit-of-measure id,
 * each exposed as an XML attribute and a data-contract member.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// The parameterless constructor is required because XmlSerializer creates the object before
	/// setting the properties.
	/// </summary>
	[Serializable]
	[DataContract]
	public class PropertyClass
	{
		#region Serialized Members
		private string _name;
		private string _description;
		private string _baseUomId;
		#endregion Serialized Members

		public PropertyClass()
		{
		}

		public PropertyClass(string name, string description, string baseUomId)
		{
			_name = name;
			_description = description;
			_baseUomId = baseUomId;
		}

		#region Serialized Properties
		[XmlAttribute, DataMember]
		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}
		[XmlAttribute, DataMember]
		public string Description
		{
			get { return _description; }
			set { _description = value; }
		}
		[XmlAttribute, DataMember]
		public string BaseUomId
		{
			get { return _baseUomId; }
			set { _baseUomId = value; }
		}
		#endregion Serialized Properties
	}
}
