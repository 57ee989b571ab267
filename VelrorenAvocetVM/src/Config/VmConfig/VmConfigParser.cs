/*
 * Reads a vmConfig XML element into a VmConfigDef. It builds XML attribute overrides for a given
 * format version, either as a new object or added to one the caller supplies, and can also
 * deserialize a single element into an embedded container. Each parse builds fresh overrides, so
 * nothing carries over from one call to the next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.VmConfig
{
	/// <summary>
	/// Responsible for instantiating the VM config from the xml.
	/// </summary>
	public class VmConfigParser
	{
		private readonly Version _BaseVersion = new Version("1.0.0.0");
        private static readonly Version _CurrentFormatVersion = new Version("2.0.0.0");
		private Dictionary<Version, XmlAttributeOverrides> _xaoLookup = new Dictionary<Version, XmlAttributeOverrides>();



		#region *** *** Public Properties

        public Version CurrentFormatVersion { get { return _CurrentFormatVersion; } }

		#endregion


		#region *** *** Public Methods

        public VmConfigDef Parse(XElement vmConfig)
		{
			VmConfigDef rslt = null;
			if (vmConfig != null)
			{
				string versionString = vmConfig.SafeAttr("FormatVersion");

				// A missing FormatVersion attribute falls back to a clone of _BaseVersion. A
				// malformed value makes the Version constructor throw before anything is
				// deserialized.
				Version tempVersion = versionString != null ? new Version(versionString) : VersionUtils.Clone(_BaseVersion, true);
				var xao = new XmlAttributeOverrides();
				_PopulateXmlAttributeOverrides(xao, tempVersion, isSerializing: false);

				// Reading uses overrides built with isSerializing false, and this call passes no
				// serializer cache.
				rslt = XUtils.Deserialize<VmConfigDef>(vmConfig, xao);
			}

			return rslt;
		}

		public List<XmlFixupInfo> Fixup(VmConfigDef vmConfig)
		{
			var rslt = new List<XmlFixupInfo>();

			// ScreenContainer, ScreenConfigContainer and their lists must be non-null, because
			// they are read as soon as the query is built. Each screen's and type screen's Config
			// must also be non-null once the query is enumerated. Containers come both from
			// screens directly and from the type screens under each screen config.
			var allContainers = vmConfig.ScreenContainer.Screens.SelectMany(screen => screen.Config.ControlMapOverrideContainers)
				.Concat(vmConfig.ScreenConfigContainer.ScreenConfigs.SelectMany(screenConfig => screenConfig.TypeScreens).
					SelectMany(typeScreen => typeScreen.Config.ControlMapOverrideContainers));

			// Takes the maps inside each container's groups plus the maps set directly on each
			// container.
			var allMaps = allContainers.SelectMany(cmc => cmc.ControlMapGroups).SelectMany(group => group.ControlMaps).Concat(allContainers.SelectMany(cmc => cmc.ControlMaps));

			return rslt;
		}

		public XmlAttributeOverrides GetXmlAttributeOverrides(Version formatVersion, bool isSerializing)
		{
			// Returns a new object on every call, so a caller can change it without affecting
			// others.
			var xao = new XmlAttributeOverrides();
			_PopulateXmlAttributeOverrides(xao, formatVersion, isSerializing);
			return xao;
		}

        public void PopulateXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
        {
			// Adds to an object the caller supplies, so these overrides can be combined with
			// others in one set.
			_PopulateXmlAttributeOverrides(xao, formatVersion, isSerializing);
        }

        private XmlAttributeOverrides _PopulateXmlAttributeOverrides(XmlAttributeOverrides xao, Version formatVersion, bool isSerializing)
		{
			VmConfigDef.PopulateXmlAttributeOverrides(xao, formatVersion, isSerializing);
			return xao;
		}

        /// <summary>
        /// Makes an embedded container out of the element.
        /// </summary>
        /// <param name="configNode"></param>
        /// <param name="formatVersion"></param>
        /// <returns></returns>
        public EmbeddedContainerDef CreateEmbeddedContainer(XElement configNode, Version formatVersion)
		{
			EmbeddedContainerDef rslt = null;
			var xao = new XmlAttributeOverrides();
			EmbeddedContainerDef.AppendXmlAttributeOverrides(xao, formatVersion, true);

			rslt = XUtils.Deserialize<EmbeddedContainerDef>(configNode, xao);

			// The fixup step runs only when deserialization produced a container.
			if (rslt != null)
				_Fixup(rslt, formatVersion);

			return rslt;
		}

		private void _Fixup(EmbeddedContainerDef embeddedContainer, Version formatVersion)
		{
			
		}
		#endregion
	}
}
