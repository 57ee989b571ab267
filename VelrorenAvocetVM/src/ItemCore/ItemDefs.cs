using System;
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Text;
using System.Xml.Serialization;

using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Resources;

namespace Velroren.AvocetVM.ItemCore
{
	#region Type class
	/// <summary>
	/// Type class names an item definition's TypeClass is compared against.
	/// </summary>
	public class TypeClasses
	{
		public const string Item = "ITEM";// Item Types
		public const string Transaction = "TRANSACTION";// Transaction Types
		public const string Link = "LINK";	// Link item types
		public const string CodeList = "CODE_LIST";// CodeList item types
		public const string TransLink = "TRANS_LINK";// Transaction Link item types
		public const string Blob = "BLOB";// Blob item types
		public const string MetaData = "META_DATA";//Meta Data item types
		
	}
	#endregion



	#region Property Types

    /// <summary>
    /// Storage CLR type for each property type; several property types share string or decimal
    /// storage.
    /// </summary>
    public class PropertyDataTypes
    {
        private static Type _typeString = typeof(string);
        private static Type _typeDateTime = typeof(DateTime);
        private static Type _typeDecimal = typeof(decimal);

        public static System.Type Text
        {
            get { return PropertyDataTypes._typeString; }
        }

        public static System.Type TypeReference
        {
            get { return PropertyDataTypes._typeString; }
        }

        public static System.Type PropertyReference
        {
            get { return PropertyDataTypes._typeString; }
        }

        /// <summary>
        /// Int maps to decimal here, while PropertyData stores INT values as long.
        /// </summary>
        public static System.Type Int
        {
            get { return PropertyDataTypes._typeDecimal; }
        }
        
        public static System.Type Number
        {
            get { return PropertyDataTypes._typeDecimal; }
        }

        public static System.Type Code    
        {
            get { return PropertyDataTypes._typeString; }
        }
        
        public static System.Type Date    
        {
            get { return PropertyDataTypes._typeDateTime; }
        }
        
        public static System.Type Datetime
        {
            get { return PropertyDataTypes._typeDateTime; }
        }
        
        public static System.Type Bool
        {
            get { return PropertyDataTypes._typeString; }
        }

        public static System.Type GUID        
        {
            get { return PropertyDataTypes._typeString; }
        }

        public static System.Type BlobId        
        {
            get { return PropertyDataTypes._typeString; }
        }
        
        public static System.Type ItemRef 
        {
            get { return PropertyDataTypes._typeString; }
        }
        
        public static System.Type Percent
        {
            get {return PropertyDataTypes._typeDecimal;}
        }

        public static System.Type Currency
        {
            get { return PropertyDataTypes._typeDecimal; }
        }

        public static System.Type Duration
        {
            get { return PropertyDataTypes._typeDecimal; }
        }
    }

    /// <summary>
    /// Property type names; matching is ordinal and case sensitive throughout.
    /// </summary>
    public class PropertyTypes
    {
        public static ReadOnlyCollectionWrapper<string> AllTypes { [DebuggerStepThrough] get { return PropertyTypes._allTypes; } }
		public const string  Text = "TEXT";
		public const string  TypeReference = "TYPE_REF";
		public const string  PropertyReference = "PROP_REF";
	    public const string  Password = "PASSWORD";
		public const string  Int = "INT";
		public const string  Number = "NUMBER";
		public const string  Code = "CODE";
		public const string  Date = "DATE";
		public const string  Datetime = "DATETIME";
		public const string  Bool = "BOOL";
		public const string  GUID = "GUID";
		/// <summary>
		/// ItemRef shares its text with TypeClasses.Item, so the string alone does not tell which
		/// vocabulary it belongs to.
		/// </summary>
		public const string  ItemRef = "ITEM";
		public const string  Percent = "PERCENT";
		public const string  Currency = "CURRENCY";
		public const string  Duration = "DURATION";
		public const string  BlobId = "BLOB_ID";

        public static ReadOnlyCollectionWrapper<string> NumericTypes { [DebuggerStepThrough] get { return PropertyTypes._numericTypes; } }
        public static ReadOnlyCollectionWrapper<string> DateTypes { [DebuggerStepThrough] get { return PropertyTypes._dateTypes; } }

        /// <summary>
        /// Fields initialize in text order, but AllTypes only reads this field on access, so its
        /// later position is not a problem.
        /// </summary>
        private static readonly ReadOnlyCollectionWrapper<string> _allTypes = new ReadOnlyCollectionWrapper<string>(
            new Wintellect.PowerCollections.Set<string>() 
            {
                PropertyTypes.Text,PropertyTypes.TypeReference, PropertyTypes.PropertyReference, PropertyTypes.Password, 
                PropertyTypes.Int, PropertyTypes.Number, PropertyTypes.Code, PropertyTypes.Date, PropertyTypes.Datetime,
                PropertyTypes.Bool, PropertyTypes.GUID, PropertyTypes.ItemRef,
                PropertyTypes.Percent, PropertyTypes.Currency, PropertyTypes.Duration, PropertyTypes.BlobId
            }
        );

        private static readonly ReadOnlyCollectionWrapper<string> _numericTypes = new ReadOnlyCollectionWrapper<string>(
                        new Wintellect.PowerCollections.Set<string>()
                            {
                                PropertyTypes.Int, PropertyTypes.Number,
                                PropertyTypes.Percent, PropertyTypes.Currency, PropertyTypes.Duration
                            });

        private static readonly ReadOnlyCollectionWrapper<string> _dateTypes = new ReadOnlyCollectionWrapper<string>(
                        new Wintellect.PowerCollections.Set<string>()
                            {
                                PropertyTypes.Date, PropertyTypes.Datetime
                            });

        /// <summary>
        /// A test for the validity of a property, verifies the property is an INT, NUMBER, CURRENCY, PERCENT, DURATION, CODE,
        /// TEXT, TYPE_REF, PROP_REF, PASSWORD, DATE, DATETIME, BOOL, GUID, BLOB_ID or ITEM
        /// </summary>
        /// <remarks>
        /// NOTE: The method is current case sensitve
        /// </remarks>
        /// <param name="propertyType">The string name of the property</param>
        /// <returns>A bool indicating success (true) or failure (false).</returns>
        public static bool IsValid(string propertyType)
        {
            bool blnValid = false;
            // Membership test against the set; null, different casing, or any name not listed
            // returns false.
            if (_allTypes.Contains(propertyType))
            {
                blnValid = true;
            }
            return blnValid;
        }

        public static bool IsNumericType(string propertyType)
        {
            bool blnValid = false;
            // Linear scan over five entries; Password and Code are not numeric.
            foreach(string numericType in PropertyTypes.NumericTypes)
            {
				if (numericType == propertyType)
                {
                    blnValid = true;
                    break;
                }
            }
            return blnValid;
        }

		public static bool IsDateType(string propertyType)
		{
			bool blnValid = false;
			foreach (string dateType in PropertyTypes.DateTypes)
			{
				if (dateType == propertyType)
				{
					blnValid = true;
					break;
				}
			}
			return blnValid;
		}

        /// <summary>
        /// Returns null for any property type not listed, so callers must check; Password is stored
        /// as text.
        /// </summary>
        public static Type GetDataType(string propertyType)
        {
            Type type = null;

            switch (propertyType)
            {
                case PropertyTypes.Password:
                case PropertyTypes.Text:
                    type = PropertyDataTypes.Text;
                    break;
                case PropertyTypes.TypeReference:
                    type = PropertyDataTypes.TypeReference;
                    break;
                case PropertyTypes.PropertyReference:
                    type = PropertyDataTypes.PropertyReference;
                    break;
                case PropertyTypes.Int:
                    type = PropertyDataTypes.Int;
                    break;
                case PropertyTypes.Duration:
                    type = PropertyDataTypes.Duration;
                    break;
                case PropertyTypes.Number:
                    type = PropertyDataTypes.Number;
                    break;
                case PropertyTypes.Code:
                    type = PropertyDataTypes.Code;
                    break;
                case PropertyTypes.Date:
                    type = PropertyDataTypes.Date;
                    break;
                case PropertyTypes.Datetime:
                    type = PropertyDataTypes.Datetime;
                    break;
                case PropertyTypes.Bool:
                    type = PropertyDataTypes.Bool;
                    break;
                case PropertyTypes.GUID:
                    type = PropertyDataTypes.GUID;
                    break;
                case PropertyTypes.BlobId:
                    type = PropertyDataTypes.BlobId;
                    break;
                case PropertyTypes.ItemRef:
                    type = PropertyDataTypes.ItemRef;
                    break;
                case PropertyTypes.Percent:
                    type = PropertyDataTypes.Percent;
                    break;
                case PropertyTypes.Currency:
                    type = PropertyDataTypes.Currency;
                    break;
            }
            return type;
        }
		
        #region Constructors

        public PropertyTypes()
		{
		}
        #endregion
    }
	#endregion member function

	#region Intervals
	/// <summary>
	/// Change interval names; any other spelling, including different casing, is invalid.
	/// </summary>
	public class ChangeIntervals
	{
		public const string    Event = "EVENT";
		public const string    Fixed = "FIXED";
		public const string    Hour = "HOUR";
		public const string    Day = "DAY";
		public const string    Week = "WEEK";
		public const string    Month = "MONTH";
		public const string    Quarter = "QUARTER";
		public const string    Year = "YEAR";
		public const string    Static = "STATIC";

		/// <summary>
		/// A test for the validity of a change interval, verifies the property of the change interval being  EVENT, FIXED, 
		/// HOUR, DAY, WEEK, MONTH, QUARTER, YEAR or STATIC.
		/// </summary>
		/// <remarks>
		/// NOTE: The method is current case sensitve
		/// </remarks>
		/// <param name="changeInterval">The string name of the change interval</param>
		/// <returns>A bool indicating success (true) or failure (false).</returns>
		public static bool IsValid(string changeInterval)
		{
		    bool blnValid = false;
			switch (changeInterval)
			{
				case ChangeIntervals.Event:
				case ChangeIntervals.Fixed:
				case ChangeIntervals.Hour:
                case ChangeIntervals.Day:
				case ChangeIntervals.Week:
				case ChangeIntervals.Month:
				case ChangeIntervals.Quarter:
				case ChangeIntervals.Year:
				case ChangeIntervals.Static:
					blnValid = true;
					break;
            }
			return blnValid;
		}
	}
	#endregion member function

    #region ItemDefs
	/// <summary>
	/// Standard open range; a new instance is returned each call, so the value cannot be changed by
	/// callers.
	/// </summary>
	public class ItemDates
	{
		#region Dates

		[Obsolete]
		public static DateTime StartDateTime
		{
			// Returns the same dates as Start and End.
			get {return new DateTime(1900,1,1);}
		}

		[Obsolete]
		public static DateTime EndDateTime
		{
			get {return new DateTime(9000,1,1);}
		}

        public static DateTime Start
        {
            [DebuggerStepThrough]
            get { return new DateTime(1900, 1, 1); }
        }

        public static DateTime End
        {
            [DebuggerStepThrough]
            get { return new DateTime(9000, 1, 1); }
        }

		#endregion

	}
	/// <summary>
	/// Definition of an item type
	/// </summary>
	[Serializable()]
	[DataContract()]
	public class ItemDef
	{

		/// <summary>
		/// Null means not set, which IsInUse reports as in use; only an explicit false marks the
		/// type unused.
		/// </summary>
		private bool? _isInUse = null;   //we have to leave this out of the XML serialization in order to make the XML configuration file backwards compatible
		#region Constructors

		public ItemDef()
		{
		}
		
		public ItemDef(	string ptype,
								string ptypeClass,
								string pchangeInterval,
								string pHidden,
								string pbaseType,
								string pcodeListType,
								string pisQuickLink,
								string ppropertyTableName,
								bool inUse)
		{   
			this.Type = ptype;
			this.TypeClass = ptypeClass;
			this.ChangeInterval = pchangeInterval;
			// Only the text "True" in any case counts as true; null, empty or any other text gives
			// false.
			this.Hidden = string.Equals(pHidden, bool.TrueString, StringComparison.CurrentCultureIgnoreCase);
			this.BaseType = pbaseType;
			this.CodeListType = pcodeListType;
			this.IsQuickLink = string.Equals(pisQuickLink, bool.TrueString, StringComparison.CurrentCultureIgnoreCase);
			this.PropertyTableName = ppropertyTableName;
			this.IsInUse = inUse;
		}

		#endregion

		#region Element properties

		/// <summary>
		/// Primary type of the Item, or item type
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string Type{get;set;}

		/// <summary>
		/// Type Class of the item
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string TypeClass{get;set;}

		/// <summary>
		/// The item label of the item type. A friendly text label usefull for display purposes.
		/// </summary>
		[XmlIgnore]
		public string Label
		{
			// Looked up from resources on every read using the TYPE. prefix, for example TYPE.WELL
			// for type WELL, so it is not serialized.
			get{return ResMgr.GetString("TYPE."+this.Type);}
		}

		/// <summary>
        /// The item label of the item type before it was translated.
        /// </summary>
        [XmlIgnore]
        public string DesignTimeLabel { get; set; }

		/// <summary>
		/// Boolean flag for item types that are hidden to the user
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public bool Hidden{get;set;}

		/// <summary>
		/// Interval of change for the item type
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string ChangeInterval{get;set;}

		/// <summary>
		/// The base item type that is the basis for the object type. All "child" type must have
		/// identical properties (and possibly some extra)
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string BaseType{get;set;}

		/// <summary>
		/// Mneumonic string for the code list type applicable for item type
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string CodeListType{get;set;}

		/// <summary>
		/// Boolean flag indicating the type will be visable in the quick link
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public bool IsQuickLink{get;set;}

		/// <summary>
		/// Mneumonic string for the Table in the application database associated with the item type property values.
		/// This string allows multiple item types to be stored in one table.
		/// </summary>
		[XmlAttribute]
		[DataMember]
		public string PropertyTableName{get;set;}

		/// <summary>
        /// Boolean indicating if this data type is in use or not (equivalent of a soft delete or flag)
		/// </summary>
		/// <remarks>
		/// Because of the way that XML serialization of .NET Framework 2.0 works when deserializing an empty element 
		/// when the data type defined in the Xml schema is a Boolean the length of the empty element is used.
		/// Similarly when deserializing an empty element when th data type defined in the Xml schema is Integer the length of the empty element is used.
		///
		/// Because this is a flag that rarely changes, stay true by default, all we need to know is when it is not true.
		/// For this reason, underlying storage variable should be nullable and default to null (no value);
		/// If anyone need to indicate this IS in use, then explicitly set underlying value to true.
		/// </remarks>
		[XmlIgnore]
        [DataMember]
		public bool IsInUse
		{
			// Example: unset gives true, set false gives false, set true gives true.
			get { return (!_isInUse.HasValue || _isInUse.Value); }
			set { _isInUse = value; }
		}

		#endregion

		public override string ToString()
		{
			return Type;
		}

		/// <summary>
		/// Nulls sort after non-null definitions; labels compare culture-sensitively through
		/// String.Compare.
		/// </summary>
		public static int CompareLabel(ItemDef x, ItemDef y)
		{
			int result = 0;

			// If x and y are the same instance, or both are null, then
			// return zero.
			if (x != y)
			{
				// If x is null, then y is greater.
				if (x == null)
				{
					result= 1;
				}
					// If y is null, then x is greater.
				else if (y == null)
				{
					result = -1;
				}
					// Otherwise, neither is null, so perform the comparison.
				else
				{
					result = (String.Compare(x.Label, y.Label));
				}
			}

			return result;
		}

		/// <summary>
		/// Same null ordering as CompareLabel but compares the raw type names, so it does not
		/// depend on the resource lookup.
		/// </summary>
		public static int CompareAlpha(ItemDef x, ItemDef y)
		{
			int result = 0;

			// If x and y are the same instance, or both are null, then
			// return zero.
			if (x != y)
			{
				// If x is null, then y is greater.
				if (x == null)
				{
					result= 1;
				}
					// If y is null, then x is greater.
				else if (y == null)
				{
					result = -1;
				}
					// Otherwise, neither is null, so perform the comparison.
				else
				{
					result = (String.Compare(x.Type, y.Type));
				}
			}

			return result;
		}
    }

    #endregion
}
