/*
 * Holds the mobile screen definitions of the UI config. Callers can look a screen up by Id, put
 * the list in Id order, clone the container, and register how it maps to XML. The list is exposed
 * twice: Screens for code and ScreensForXml for the serializer. Both setters store a copy of the
 * given sequence, and both throw if given null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.UiConfig
{
    public class MobileScreenContainerDef : VmConfigElementBase, IXmlCloneable<MobileScreenContainerDef>
	{
		private List<MobileScreenDef> _screens = new List<MobileScreenDef>();

		#region *** Public Methods ***

		public MobileScreenDef GetScreen(string id)
		{
			// Returns the first screen whose Id equals id, compared case-sensitively, or null when
			// none match. If Ids repeat, only the earliest in list order is ever found.
			return _screens.FirstOrDefault(item => item.Id == id);
		}

		#endregion


		#region *** Public Properties ***

		[XmlIgnore]
		public List<MobileScreenDef> Screens
		{
			get { return _screens;}
			set { _screens = value.ToList(); }
		}

		public MobileScreenDef[] ScreensForXml
		{
			// An empty list is reported as null, so the serializer sees no screen array at all
			// rather than an empty one.
			get { return _screens.Count > 0 ? _screens.ToArray() : null; }
			set { _screens = value.ToList(); }
		}

		#endregion

		public void Sort()
		{
			_screens.Sort(item => item.Id);
		}

		#region *** ISerializableConfigElement Implementation ***

		public MobileScreenContainerDef XmlClone(bool deep)
		{
			var rslt = new MobileScreenContainerDef();
			rslt.CopyForXmlClone(this, deep);

			// A shallow clone keeps the new instance's own empty list and so carries no screens.
			// Only a deep clone fills it, with a clone of each screen.
			if (deep)
				rslt._screens = DeepCloneableUtils.GetXmlClones(_screens, deep).ToList();

			return rslt;
		}

		public new static System.Xml.Serialization.XmlAttributeOverrides AppendXmlAttributeOverrides(System.Xml.Serialization.XmlAttributeOverrides xao, System.Version formatVersion, bool isSerializing)
		{
			// The base element and screen overrides go into the same object before the container
			// adds its own name for the screen array.
			xao = VmConfigElementBase.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			xao = MobileScreenDef.AppendXmlAttributeOverrides(xao, formatVersion, isSerializing);
			xao.AppendElementAttributeOverride(typeof (MobileScreenContainerDef), "ScreensForXml", "screen");
			return xao;
		}

		#endregion
    }
}
