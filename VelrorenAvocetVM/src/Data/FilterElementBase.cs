using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Velroren.AvocetVM.Enums;
using Velroren.AvocetVM.Utilities;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// To use Serializable, the type must also have the [System.Xml.Serialization.XmlInclude] attribute set for all types that it explicitly refers to.
	/// For instance, for SQLLogicalOperator.
	/// </summary>
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(FilterEntry))]
	[System.Xml.Serialization.XmlIncludeAttribute(typeof(FilterEntryGroup))]
	[KnownType(typeof(SQLLogicalOperator))]
	[Serializable()]
	[DataContract]
	public abstract class FilterElementBase : NotifyAndErrorsBase
	{
		#region Data/Methods Members

		// Nullable for performance
		private bool? _not = null;
		/// <summary>
		/// Defaults to And in the constructor, so a new element joins the preceding one with And
		/// unless told otherwise.
		/// </summary>
		private SQLLogicalOperator _logicalOperator;
		#endregion

		#region ctor

		public FilterElementBase() : base()
		{
			_logicalOperator = SQLLogicalOperator.And;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// To be used for internal code (e.g. lots of Serializable object checks)
		/// </summary>
		[XmlIgnore]
		public bool? Not
		{
			get
			{
				return _not;
			}
			set
			{
				// SetValueStruct is handed the nullable field, so Not can be cleared back to null
				// as well as set true or false.
				this.SetValueStruct<bool>(ref _not, value, "Not");
			}
		}

		/// <summary>
		/// To be used for (WEB Service) Serializable purposes only
		/// </summary>
		[XmlElement(ElementName = "Not")]
		[DataMember]
		public string NotForXml
		{
			get
			{
				return TypeConvertUtils.ToString(_not);
			}
			set
			{
				// Writes the field directly rather than through Not, so deserialization skips the
				// SetValueStruct call.
				_not = TypeConvertUtils.ToNullableBool(value);
			}
		}


		/// <summary>
		/// To be used for internal code (e.g. lots of Serializable object checks)
		/// </summary>
		[XmlIgnore]
		public SQLLogicalOperator LogicalOperator
		{
			get
			{
				return _logicalOperator;
			}
			set
			{
				this.SetValueStruct<SQLLogicalOperator>(ref _logicalOperator, value, "LogicalOperator");
			}
		}

		/// <summary>
		/// To be used for (WEB Service) Serializable purposes only
		/// </summary>
		[XmlElement(ElementName = "LogicalOperator")]
		[DataMember]
		public string LogicalOperatorForXml
		{
			get
			{
				return _logicalOperator.ToString();
			}
			set
			{
				// A missing or unknown name falls back to the enum default through
				// GetValueOrDefault, and no error is raised.
				_logicalOperator = MiscUtils.GetEnumValue<SQLLogicalOperator>(value).GetValueOrDefault();
			}
		}
		#endregion
	}

}
