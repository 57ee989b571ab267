using System;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;
using System.Collections.Generic;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore.ReferenceTransactions
{
	/// <summary>
	/// Collection of reference transaction definitions
	/// </summary>
	[Serializable]
	public class ReferenceTransactionContainer
	{
		private List<ReferenceTransactionBase> _referenceTransactions = new List<ReferenceTransactionBase>();

		/// <summary>
		/// Member containing the reference transaction definitions
		/// </summary>
		[XmlIgnore]
		public List<ReferenceTransactionBase> ReferenceTransactions
		{
			get
			{
				return _referenceTransactions;
			}

			set
			{
				// The setter and the XML setter both go through MiscUtils.ToList, so client and
				// serializer views stay on one backing list.
				_referenceTransactions = MiscUtils.ToList(value);
			}
		}

		/// <summary>
		/// Member containing the reference transaction definitions
		/// </summary>
		/// <remarks>This is for XmlSerializer use.  <see cref="ReferenceTransactions"/> is preferred for client use.</remarks>
		[XmlElement(ElementName = "TransactionDef", Type = typeof(ReferenceTransactionBase))]
		public ReferenceTransactionBase[] ReferenceTransactionsForXml
		{
			get
			{
				// Returning null for an empty list keeps XmlSerializer from writing any
				// TransactionDef element, so an empty container round-trips as having no children.
				if (_referenceTransactions.Count() <= 0)
				{
					return null;
				}

				return _referenceTransactions.ToArray();
			}

			set
			{
				_referenceTransactions = MiscUtils.ToList(value);
			}
		}
	}
}
