/*
 * Groups property-class unit-of-measure mappings by property class name under one context. It
 * keeps a serializable dictionary from class name to a list of maps. LoadValue builds the lists
 * and skips entries equal in value to one already held. The indexer reads the lists without
 * changing the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
	[Serializable]
	[DataContract]
	public class PropertyClassUomMapContainer
	{
		#region Serialized Members
		private string _context;
		private SerializableDictionary<string, List<PropertyClassUomMap>> _lookup = new SerializableDictionary<string, List<PropertyClassUomMap>>();
		#endregion Serialized Members

		public PropertyClassUomMapContainer()
		{
		}

		public PropertyClassUomMapContainer(string context)
		{
			_context = context;
		}

		#region Serialized Properties
		[XmlAttribute, DataMember]
		public string Context
		{
			get { return _context; }
			set { _context = value; }
		}
		/// <summary>
		/// The backing dictionary is exposed so the data-contract serializer can write and restore
		/// it whole.
		/// </summary>
		[DataMember]
		public SerializableDictionary<string, List<PropertyClassUomMap>> InternalDictionary
		{
			get { return _lookup; }
			set { _lookup = value; }
		}
		#endregion Serialized Properties

		#region Non-serialized Properties
		[XmlIgnore]
		public ICollection<string> PropertyClasses
		{
			get
			{
				return _lookup.Keys;
			}
		}

		[XmlIgnore]
		public List<PropertyClassUomMap> this[string propertyClass]
		{
			get
			{
				List<PropertyClassUomMap> list = null;
				// A null class name is looked up as the empty string. For a missing key the
				// indexer returns a new list that is not stored, so items added to it are lost.
				if (!_lookup.TryGetValue((propertyClass ?? string.Empty), out list))
				{
					list = new List<PropertyClassUomMap>();
				}
				return list;
			}
		}
		#endregion Non-serialized Properties

		public void LoadValue(string propertyClass, PropertyClassUomMap entry)
		{
			List<PropertyClassUomMap> list;
			if (!_lookup.TryGetValue(propertyClass, out list))
			{
				list = new List<PropertyClassUomMap>();
				_lookup[propertyClass] = list;
			}
			// Contains uses the map's value equality, so loading an entry with the same context,
			// uomId and flag twice keeps one copy.
			if (!list.Contains(entry))
			{
				list.Add(entry);
			}
		}
	}
}
