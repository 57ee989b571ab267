using Velroren.AvocetVM.Utilities;
using System;

namespace Velroren.AvocetVM.ItemCore
{
	///--------------------------------------------------------------------
	/// <summary>
	///  Represents information about a data grouping used for
	///  drill-down capability
	/// </summary>
	///--------------------------------------------------------------------
	[Serializable]
    [System.Runtime.Serialization.DataContract]
	public class GroupingInfo
	{
		// Defaults to null and when a new instance of GroupingInfo is created
		// the other properties will be set to null as well.
		[System.Xml.Serialization.XmlIgnore()]
		private GroupingInfo _dataViewGroupInfo;
        // Defaults to null.
        private string _dataViewFilterColumn;
        // Defaults to null.
        private string _dataViewFilterColumnValue;

        ///--------------------------------------------------------------------
        /// <summary>
        /// For serialization purposes only.
        /// </summary>
        ///--------------------------------------------------------------------
		public GroupingInfo()
        {
        }
		/// <summary>
		/// A grouping forms a chain through its parent, and each link holds one column filter.
		/// </summary>
		public GroupingInfo(GroupingInfo dataViewGroupInfo, string dataViewFilterColumn,
			string dataViewFilterColumnValue)
		{
			_dataViewGroupInfo = dataViewGroupInfo;
			_dataViewFilterColumn = dataViewFilterColumn;
			_dataViewFilterColumnValue = dataViewFilterColumnValue;
		}
		/// <summary>
		/// Shallow copy: the parent GroupingInfo is shared with the source, not cloned. Returns
		/// null for a null source.
		/// </summary>
		public static GroupingInfo Create(GroupingInfo other)
        {
            GroupingInfo clone = null;
            if (other != null)
            {
                clone = new GroupingInfo()
                {
                    _dataViewGroupInfo = other._dataViewGroupInfo,
                    _dataViewFilterColumn = other._dataViewFilterColumn,
                    _dataViewFilterColumnValue = other._dataViewFilterColumnValue
                };
            }
            return clone;
        }
		/// <summary>
		/// The parent grouping has no data-member attribute, so only this level's filter column and
		/// value are serialized by data contract.
		/// </summary>
		public GroupingInfo DataViewGroupInfo
		{
			get { return _dataViewGroupInfo; }
			set { _dataViewGroupInfo = value; }
		}
		[System.Xml.Serialization.XmlAttribute]
        [System.Runtime.Serialization.DataMember]
        public string DataViewFilterColumn
		{
			get { return _dataViewFilterColumn; }
			set { _dataViewFilterColumn = value; }
		}
		[System.Xml.Serialization.XmlAttribute]
        [System.Runtime.Serialization.DataMember]
        public string DataViewFilterColumnValue
		{
			get { return _dataViewFilterColumnValue; }
			set { _dataViewFilterColumnValue = value; }
		}
    }
}
