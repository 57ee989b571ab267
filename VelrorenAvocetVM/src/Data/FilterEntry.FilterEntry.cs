using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Runtime.Serialization;

using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Enums;

namespace Velroren.AvocetVM.Data
{
	/// <summary>
	/// To use Serializable, the type must also have the [System.Xml.Serialization.XmlInclude] attribute set for all types that it explicitly refers to.
	/// For instance, for SQLLogicalOperator.
	/// </summary>
	[System.Serializable]
	[KnownType(typeof(sbyte))]
	[KnownType(typeof(sbyte[]))]
	[KnownType(typeof(Boolean))]
	[KnownType(typeof(Boolean[]))]
	[KnownType(typeof(DateTime))]
	[KnownType(typeof(DateTime[]))]
	[KnownType(typeof(Decimal))]
	[KnownType(typeof(Decimal[]))]
	[KnownType(typeof(Double))]
	[KnownType(typeof(Double[]))]
	[KnownType(typeof(Single))]
	[KnownType(typeof(Single[]))]
	[KnownType(typeof(Int32))]
	[KnownType(typeof(Int32[]))]
	[KnownType(typeof(Int64))]
	[KnownType(typeof(Int64[]))]
	[KnownType(typeof(Int16))]
	[KnownType(typeof(Int16[]))]
	[KnownType(typeof(Byte))]
	[KnownType(typeof(Byte[]))]
	[KnownType(typeof(UInt32))]
	[KnownType(typeof(UInt32[]))]
	[KnownType(typeof(UInt64))]
	[KnownType(typeof(UInt64[]))]
	[KnownType(typeof(UInt16))]
	[KnownType(typeof(UInt16[]))]
	[KnownType(typeof(string))]
	[KnownType(typeof(List<string>))]
	[KnownType(typeof(Version))]
	[KnownType(typeof(Version[]))]
	[KnownType(typeof(SQLLogicalOperator))]
	[KnownType(typeof(SQLOperator))]
	[DataContract]
	public class FilterEntry : FilterElementBase
	{
		#region Data/Methods Members

		/// <summary>
		/// One column comparison. The KnownType list above fixes which Value runtime types
		/// DataContract serialization accepts; any other type fails when serialized.
		/// </summary>
		private string itemType;
		private string column;
		private SQLOperator sqlOperator;
		private string _tableAlias;
		private object _value;
		private object defaultValOnNull;

		#endregion

		#region ctor

		/// <summary>
		/// Empty ctor used for Web Service serialization support
		/// </summary>
		public FilterEntry()
		{
			// Intentionally left blank
		}

		public FilterEntry(SQLLogicalOperator sqlLogicalOperator,
						   string itemType,
						   string column,
						   SQLOperator sqlOperator,
						   object value)
		{
			_Initialize(sqlLogicalOperator, itemType, column, sqlOperator, value, null);
		}

		public FilterEntry(SQLLogicalOperator sqlLogicalOperator,
						   string itemType,
						   string column,
						   SQLOperator sqlOperator,
						   object value,
						   object defaultValOnNull)
		{
			_Initialize(sqlLogicalOperator, itemType, column, sqlOperator, value, defaultValOnNull);
		}

		/// <summary>
		/// Copy ctor
		/// </summary>
		public FilterEntry(FilterEntry other)
		{
			// The copy uses the same Value and DefaultValOnNull objects. A List<string> value is
			// therefore shared with the original rather than cloned. TableAlias and Not are
			// copied as well.
			_Initialize(other.LogicalOperator, other.itemType, other.column, other.sqlOperator, other._value, other.defaultValOnNull);
			_tableAlias = other._tableAlias;
			Not = other.Not;
		}
		#endregion

		#region Private methods

		private void _Initialize(SQLLogicalOperator sqlLogicalOperator,
								 string itemType,
								 string column,
								 SQLOperator sqlOperator,
								 object value,
								 object defaultValOnNull)
		{
			// xml serialization only serializes lists not arrays
			// http://support.microsoft.com/kb/324170/en-us
			string[] stringArray = value as string[];
			// A string[] value becomes a List<string> so it matches the ArrayOfString XML mapping
			// on Value. Other array types pass through unchanged. For example, new[] {"A","B"} is
			// stored as a List<string> holding A and B.
			if (stringArray != null)
			{
				value = new List<string>(stringArray);
			}

			// LogicalOperator is assigned through its property, so it raises change notification,
			// while the other fields are written directly.
			LogicalOperator = sqlLogicalOperator;
			this.itemType = itemType;
			this.column = column;
			this.sqlOperator = sqlOperator;
			_value = value;
			this.defaultValOnNull = defaultValOnNull;
		}
		#endregion

		#region Public Properties

		[DataMember]
		public string ItemType
		{
			get
			{
				return itemType;
			}
			set
			{
				this.SetValue(ref itemType, value, "ItemType");
			}
		}

		[DataMember]
		public string Column
		{
			get
			{
				return column;
			}
			set
			{
				this.SetValue(ref column, value, "Column");
			}
		}

		[XmlIgnore]
		public SQLOperator Operator
		{
			get
			{
				return sqlOperator;
			}
			set
			{
				this.SetValueStruct(ref sqlOperator, value, "Operator");
			}
		}

		[XmlElement(ElementName = "Operator")]
		[DataMember]
		public string OperatorForXml
		{
			get
			{
				return sqlOperator.ToString();
			}
			set
			{
				// An unknown operator name deserializes as the SQLOperator default and does not
				// throw.
				sqlOperator = MiscUtils.GetEnumValue<SQLOperator>(value).GetValueOrDefault();
			}
		}

		/// <summary>
		/// Optional table alias to use for the Column.
		/// Note: If set, will override the default item type alias.
		/// </summary>
		[DataMember]
		public string TableAlias
		{
			get
			{
				return _tableAlias;
			}
			set
			{
				SetValue(ref _tableAlias, value, "TableAlias");
			}
		}

		/// <remarks>
		/// IMPORTANT: Retail/OracleServer communication does not support anything other than String, in which case
		/// the Database Table is defined as accepting Strings and then converted into the appropriate type upon
		/// usage
		/// </remarks>
		[XmlElement(typeof(String), ElementName = "string")]
		[XmlElement(typeof(List<String>), ElementName = "ArrayOfString")]
		[XmlElement(typeof(Decimal), ElementName = "decimal")]
		[XmlElement(typeof(DateTime), ElementName = "DateTime")]
		[XmlElement(typeof(Boolean), ElementName = "boolean")]
		[XmlElement(typeof(UInt32), ElementName = "uint")]
		[XmlElement(typeof(SByte), ElementName = "sbyte")]
		[XmlElement(typeof(Double), ElementName = "double")]
		[XmlElement(typeof(Single), ElementName = "float")]
		[XmlElement(typeof(Int32), ElementName = "int")]
		[XmlElement(typeof(Int64), ElementName = "long")]
		[XmlElement(typeof(Int16), ElementName = "short")]
		[XmlElement(typeof(Byte), ElementName = "byte")]
		[XmlElement(typeof(UInt64), ElementName = "ulong")]
		[XmlElement(typeof(UInt16), ElementName = "ushort")]
		[DataMember]
		public object Value
		{
			get
			{
				return _value;
			}
			set
			{
				// Assigning directly here bypasses the string[] to List<string> conversion, which
				// only the constructors perform.
				this.SetValue<object>(ref _value, value, "Value");
			}
		}

		/// <remarks>
		/// IMPORTANT: Retail/OracleServer communication does not support anything other than SerializableQuery, in which case
		/// the Database Table is defined as accepting Strings and then converted into the appropriate type upon
		/// usage
		/// </remarks>
		[XmlElement(typeof(String), ElementName = "defString")]
		[XmlElement(typeof(Decimal), ElementName = "defDecimal")]
		[XmlElement(typeof(DateTime), ElementName = "defDateTime")]
		[XmlElement(typeof(Boolean), ElementName = "defBoolean")]
		[XmlElement(typeof(UInt32), ElementName = "defUInt32")]
		[XmlElement(typeof(SByte), ElementName = "defSByte")]
		[XmlElement(typeof(Double), ElementName = "defDouble")]
		[XmlElement(typeof(Single), ElementName = "defSingle")]
		[XmlElement(typeof(Int32), ElementName = "defInt32")]
		[XmlElement(typeof(Int64), ElementName = "defInt64")]
		[XmlElement(typeof(Int16), ElementName = "defInt16")]
		[XmlElement(typeof(Byte), ElementName = "defByte")]
		[XmlElement(typeof(UInt64), ElementName = "defUInt64")]
		[XmlElement(typeof(UInt16), ElementName = "defUInt16")]
		[DataMember]
		public object DefaultValOnNull
		{
			get
			{
				return defaultValOnNull;
			}
			set
			{
				this.SetValue<object>(ref defaultValOnNull, value, "DefaultValOnNull");
			}
		}

		#endregion
	}
}
