/*
 * Wraps a list of FilterEntry objects so XML serialization writes each one as a repeated
 * FilterEntry element. The constructor starts it as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Data
{
	[System.Serializable()]
	public class ArrayOfFilterEntry
	{
		#region Data/Methods Members

		List<FilterEntry> _filterElements;

		#endregion

		#region ctor

		public ArrayOfFilterEntry() : base()
		{
			_filterElements = new List<FilterEntry>();
		}

		#endregion

		#region Public Properties

		[System.Xml.Serialization.XmlElementAttribute("FilterEntry")]
		public List<FilterEntry> FilterEntries
		{
			[System.Diagnostics.DebuggerStepThroughAttribute()]
			get
			{
				return _filterElements;
			}
			set
			{
				// The setter passes the incoming value through MiscUtils.ToList rather than
				// keeping the given reference as is.
				_filterElements = MiscUtils.ToList(value);
			}
		}

		#endregion
	}

}
