/*
 * Describes a group of control maps that share a type name, prefix, width and id-creation
 * behaviour. The maps live in a private list: code changes it through AddControlMap and
 * DeleteControlMap and reads it through wrappers, while XmlSerializer fills it through
 * ControlMapsForXml. XmlClone copies the scalar settings and clones the maps only for deep clones.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class ControlMapGroupDef : IXmlCloneable<ControlMapGroupDef>
	{
		private List<ControlMapDef> _controlMaps;
		private string _typeName;
		private string _prefix;
		private int? _width;
		private ControlMapAutoCreateControlIdBehavior? _autoCreateControlIdBehavior;

		public ControlMapGroupDef()
		{
			_controlMaps = new List<ControlMapDef>();
		}

		public string TypeName
		{
			get { return _typeName; }
			set { _typeName = value; }
		}

		public string Prefix
		{
			get { return _prefix; }
			set { _prefix = value; }
		}

		[XmlIgnore]
		public int? Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}

		public string WidthForXml
		{
			get
			{
				// Formats the width directly: 120 becomes "120" and null stays null, so no Width
				// attribute is written.
				return (_width != null) ? _width.Value.ToString() : null;
			}
			set
			{
				_width = TypeConvertUtils.ToNullableInt(value);
			}
		}

		[XmlIgnore]
		public ControlMapAutoCreateControlIdBehavior? AutoCreateControlIdBehavior
		{
			get
			{
				return _autoCreateControlIdBehavior;
			}
			set
			{
				_autoCreateControlIdBehavior = value;
			}
		}

		public string AutoCreateControlIdBehaviorForXml
		{
			get
			{
				// Writes the enum member name with ToString, and MiscUtils.GetEnumValue reads it
				// back.
				return (_autoCreateControlIdBehavior != null) ? _autoCreateControlIdBehavior.Value.ToString() : null;
			}
			set
			{
				_autoCreateControlIdBehavior = MiscUtils.GetEnumValue<ControlMapAutoCreateControlIdBehavior>(value);
			}
		}

		public ControlMapGroupDef XmlClone(bool deep)
		{
			var clone = new ControlMapGroupDef
			{
				_autoCreateControlIdBehavior = _autoCreateControlIdBehavior,
				_prefix = _prefix,
				_typeName = _typeName,
				_width = _width,
			};

			// A shallow clone keeps the empty list created by the constructor and never shares
			// this group's maps.
			if (deep)
			{
				clone._controlMaps = DeepCloneableUtils.GetXmlClones(this._controlMaps, deep).ToList();
			}
			return clone;
		}
		public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
		{
		    var t = typeof(ControlMapGroupDef);
		    // ControlMapDef's overrides are pulled in because each ControlMap element in the group
		    // is a ControlMapDef.
		    xao = ControlMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            xao.AppendAttributeAttributeOverride(t, "TypeName");
            xao.AppendAttributeAttributeOverride(t, "Prefix");
            xao.AppendAttributeAttributeOverride(t, "WidthForXml", "Width");
            xao.AppendAttributeAttributeOverride(t, "AutoCreateControlIdBehaviorForXml", "AutoCreateControlIdBehavior");
			xao.AppendElementAttributeOverride(typeof(ControlMapGroupDef), "ControlMapsForXml", "ControlMap");
		    return xao;
		}

		public void AddControlMap(ControlMapDef item)
		{
			this._AddControlMap(item);
		}

		private void _AddControlMap(ControlMapDef item)
		{
			// Null items are ignored; duplicates are not checked, so the same map can be added
			// twice.
			if (item != null)
			{
				_controlMaps.Add(item);
			}
		}

		public void DeleteControlMap(ControlMapDef item)
		{
			this._RemoveControlMap(item);
		}

		private void _RemoveControlMap(ControlMapDef item)
		{
			if (item != null)
			{
				// List.Remove drops only the first equal entry and does nothing when the item is
				// absent.
				_controlMaps.Remove(item);
			}
		}

		[XmlIgnore]
		public ReadOnlyCollectionWrapper<ControlMapDef> ControlMaps
		{
			get
			{
				// Each read builds a new wrapper around the same list.
				return new ReadOnlyCollectionWrapper<ControlMapDef>(_controlMaps);
			}
		}

		[XmlIgnore]
		public ReadOnlyCollectionWrapper<ControlMapDef> ControlMapsOrdered
		{
			get
			{
				return new ReadOnlyCollectionWrapper<ControlMapDef>(_controlMaps);
			}
		}

		public ControlMapDef[] ControlMapsForXml
		{
			get
			{
				// Unlike the container's array properties, this returns an empty array rather than
				// null when there are no maps.
				return _controlMaps.ToArray();
			}
			set
			{
				// The list is cleared in place before it is refilled; a null array leaves the
				// group with no maps, and _AddControlMap skips null entries.
				_controlMaps.Clear();
				if (value != null)
				{
					foreach (var item in value)
					{
						_AddControlMap(item);
					}
				}
			}
		}
	}
}
