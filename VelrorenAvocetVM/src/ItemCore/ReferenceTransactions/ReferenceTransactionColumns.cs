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
	/// Collection of reference transaction column definitions
	/// </summary>
	[Serializable]
	public class ReferenceTransactionColumns
	{
		private List<ReferenceTransactionColumn> _columns = new List<ReferenceTransactionColumn>();
		/// <summary>
		/// Member containing the reference transaction column definitions
		/// </summary>
		[XmlIgnore]
		public List<ReferenceTransactionColumn> Columns
		{
			get
			{
				return _columns;
			}

			set
			{
				// Both setters copy through MiscUtils.ToList, so Columns and ColumnsForXml always
				// share the one backing list.
				_columns = MiscUtils.ToList(value);
			}
		}

		/// <summary>
		/// Member containing the reference transaction column definitions
		/// </summary>
		/// <remarks>This is for XmlSerializer use.  <see cref="Columns"/> is preferred for client use.</remarks>
		[XmlElement(ElementName = "ColumnDef", Type = typeof(ReferenceTransactionColumn))]
		public ReferenceTransactionColumn[] ColumnsForXml
		{
			get
			{
				// An empty list is written as null so XmlSerializer emits no ColumnDef elements at
				// all; reading back with none present leaves the list as set by the field
				// initializer or setter.
				if (_columns.Count() <= 0)
				{
					return null;
				}

				return _columns.ToArray();
			}

			set
			{
				_columns = MiscUtils.ToList(value);
			}
		}
	}
}
