using System;
using System.Xml;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Data;

namespace Velroren.AvocetVM.ItemCore.JoinDefs
{
	/// <summary>
	/// Container for join definitions that are used to define how join multiple transactions in a LINQ expression
	/// </summary>
	[Serializable]
	public class JoinDefContainer
	{
		private List<TransactionJoinDefBase> _joinDefs = new List<TransactionJoinDefBase>();
		/// <summary>
		/// A collection of <see cref="TransactionJoinDefBase"/> objects.
		/// </summary>
		[XmlIgnore]
		public List<TransactionJoinDefBase> JoinDefs
		{
			get
			{
				return _joinDefs;
			}

			set
			{
				_joinDefs = MiscUtils.ToList(value);
			}
		}

		/// <summary>
		/// For XmlSerializer only.  Collection of <see cref="TransactionJoinDefBase"/> objects.
		/// </summary>
		/// <remarks>All classes that are derived from TransactionJoinDef need to be listed in the available XmlElement for
		/// XmlSerializer to serialize them properly.</remarks>
		[XmlElement(ElementName = "PrimaryJoinDef", Type = typeof(PrimaryJoinDef))]
		[XmlElement(ElementName = "LinkJoinDef", Type = typeof(LinkJoinDef))]
		[XmlElement(ElementName = "SiblingJoinDef", Type = typeof(SiblingJoinDef))]
		[XmlElement(ElementName = "SiblingAsAttributeJoinDef", Type = typeof(SiblingAsAttributeJoinDef))]
		[XmlElement(ElementName = "SiblingIntersectionJoinDef", Type = typeof(SiblingIntersectionJoinDef))]
		public TransactionJoinDefBase[] JoinDefsForXml
		{
			get
			{
				// Null for an empty list means no join def elements are written for an empty
				// container.
				if (_joinDefs.Count() <= 0)
				{
					return null;
				}

				return _joinDefs.ToArray();
			}

			set
			{
				// The XML setter shares the backing list with JoinDefs through MiscUtils.ToList.
				_joinDefs = MiscUtils.ToList(value);
			}
		}
    }
}
