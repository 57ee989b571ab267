using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	/// <summary>
	/// Base class for serializable elements of the VM config.
	/// </summary>
	public abstract class VmConfigElementBase : ISerializableConfigElement, ILayerConfigElement
	{
		/// <summary>
		/// Ctr
		/// </summary>
		public VmConfigElementBase()
		{ }

		/*******************************************/

		private string _layerTag;

		/// <summary>
		/// Tag of the layer the element comes from.
		/// </summary>
		[XmlIgnore]
		public string LayerTag
		{
			get { return _layerTag; }
			set { _layerTag = value; }
		}

		/*******************************************/


		/// <summary>
		/// Copies any 'free' xml element from the source object.
		/// </summary>
		/// <param name="source"></param>
		public void CopyFreeXml(VmConfigElementBase source)
		{
		}

		/// <summary>
		/// Copies the base state when cloning; derived classes call this and then copy their own
		/// members.
		/// </summary>
		protected virtual void CopyForXmlClone(VmConfigElementBase source, bool deep)
		{
			_layerTag = source._layerTag;
		}

		/// <summary>
		/// Creates a tree structure repsenting the elements in the configuration
		/// </summary>
		/// <returns></returns>
		public virtual Tree<ISerializableConfigElement> GetElementTree()
		{
			return new Tree<ISerializableConfigElement>(this);
		}

		/// <summary>
		/// LayerTag is read from XML on load but left out on save, so the layer origin goes in and
		/// never comes back out.
		/// </summary>
		public static XmlAttributeOverrides AppendXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			var type = typeof (VmConfigElementBase);

			if (isSerializing)
				xao.AppendIgnoreAttributeOverride(type, "LayerTag");
			else
				xao.AppendAttributeAttributeOverride(type, "LayerTag", VmConfigUtils.DefaultLayerTagName);

			return xao;
		}
	}
}
