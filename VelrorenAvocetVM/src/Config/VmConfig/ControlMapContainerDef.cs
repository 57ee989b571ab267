/*
 * Groups control maps and control map groups under a data context key. Each collection is a live
 * list for code plus an array property for XmlSerializer, and that array property yields null when
 * the list is empty. XmlClone copies the key and clones both lists only for deep clones.
 * AppendXmlAttributeOverrides registers the overrides of the nested ControlMapDef and
 * ControlMapGroupDef types before this type's own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	public class ControlMapContainerDef : IXmlCloneable<ControlMapContainerDef>
	{
		private string _dataContextKey;
		private List<ControlMapGroupDef> _controlMapGroups = new List<ControlMapGroupDef>();
		private List<ControlMapDef> _controlMaps = new List<ControlMapDef>();

		public ControlMapContainerDef()
		{
		}

		public string DataContextKey
		{
			get { return _dataContextKey; }
			set { _dataContextKey = value; }
		}

        [XmlIgnore]
        public List<ControlMapGroupDef> ControlMapGroups
        {
            get { return _controlMapGroups; }
        }



        public ControlMapGroupDef[] ControlMapGroupsForXml
        {
            get
            {
                // Returning null instead of an empty array keeps XmlSerializer from writing any
                // ControlMapGroup element.
                if (_controlMapGroups.Count <= 0)
                {
                    return null;
                }
                return _controlMapGroups.ToArray();
            }
            set { _controlMapGroups = MiscUtils.ToList(value); }
        }

		[XmlIgnore]
		public List<ControlMapDef> ControlMaps
		{
			get
			{
				return _controlMaps;
			}
		}

		public ControlMapDef[] ControlMapsForXml
		{
			get
			{
				// Same rule as for the groups: an empty list serializes as no ControlMap elements.
				if (_controlMaps.Count <= 0)
				{
					return null;
				}
				return _controlMaps.ToArray();
			}
			set { _controlMaps = MiscUtils.ToList(value); }
		}

        public ControlMapContainerDef XmlClone(bool deep)
        {
            // Without deep, the clone keeps the fresh empty lists from the field initializers, so
            // only DataContextKey is carried over.
            var clone = new ControlMapContainerDef
            {
                _dataContextKey = this._dataContextKey,
            };

            if (deep)
            {
                // The deep flag is passed on to GetXmlClones, and ToList gives the clone its own
                // list instead of this instance's.
                clone._controlMaps = DeepCloneableUtils.GetXmlClones(this._controlMaps, deep).ToList();
                clone._controlMapGroups = DeepCloneableUtils.GetXmlClones(this._controlMapGroups, deep).ToList();
            }
            return clone;
        }
		public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
		{
		    // The nested types are registered first, and xao is reassigned from each helper's
		    // return value so that later calls build on it.
		    xao = ControlMapDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
		    xao = ControlMapGroupDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);

            // Id is registered as ignored for this type before its attribute and element mappings
            // are added.
            Velroren.AvocetVM.Utilities.XUtils.AppendIgnoreAttributeOverride(xao, typeof(ControlMapContainerDef), "Id");
            xao.AppendAttributeAttributeOverride(typeof(ControlMapContainerDef), "DataContextKey");
			xao.AppendElementAttributeOverride(typeof(ControlMapContainerDef), "ControlMapsForXml", "ControlMap");
			xao.AppendElementAttributeOverride(typeof(ControlMapContainerDef), "ControlMapGroupsForXml", "ControlMapGroup");
		    return xao;
		}
	}
}
