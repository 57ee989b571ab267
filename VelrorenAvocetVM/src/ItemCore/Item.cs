namespace Velroren.AvocetVM.ItemCore {
	using System;
	using System.Linq;
	using System.Collections.Concurrent;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Runtime.Serialization;
	using System.Xml.Serialization;
	using System.Data;
	using System.Threading;
	using System.Xml;
  using Velroren.AvocetVM.Utilities;
  using Velroren.AvocetVM.Threading;
  using Velroren.AvocetVM.Resources;

	/// <summary>
	/// A record spanning startTime to endTime whose named properties hold dated values. ReadOnly
	/// blocks all setters, Delete and the date setters.
	/// </summary>
	[Serializable]
	[DataContract]
	public class Item : IDisposable {

		/// <summary>
		/// This factory is shared by every Item in the process; replacing it changes where all
		/// later loads read from.
		/// </summary>
		private static ItemFactoryBase itemFactory = new ItemFactoryBase();
		private static string _propertyReadOnlyError = ResMgr.GetString("Item.PropertyReadOnlyError", "Cannot set {0} of read only Item.");
		private static string _unknownPropertyError = ResMgr.GetString("Item.PropertyUnknownError", "Unknown property : {0}.");

		private string itemType;
		private string itemId;
		private ObjectStatus status;

		#region Public properties

		[XmlIgnore]
		public static ItemFactoryBase ItemFactory {
			get {
				return itemFactory;
			}
			set {
				itemFactory = value;
			}
		}
		#endregion

		public event EventHandler StartChanged;
		#region Public methods
		#region Constructors
		public Item() {
			this.ReadOnly = false;
		}

		/// <summary>
		/// The type must exist in the definition cache. Properties for all of its definitions are
		/// created empty and marked New, with a new id.
		/// </summary>
		public Item(DateTime startTime, DateTime endTime, string itemType) {
			this.ReadOnly = false;
			if (ItemTypeDefCache.GetItemDef(itemType) == null) {
				throw new Exception(string.Format("Type {0} does not exist", itemType));
			}
			this.itemType = itemType;
			itemId = MiscUtils.NewId();
			this.startTime = startTime;
			this.endTime = endTime;

			this.InitProperties(ObjectStatus.New);
			this.status = ObjectStatus.New;
		}

		/// <summary>
		/// Loads the full history of every property for this id and leaves the item writable.
		/// </summary>
		public Item(string itemId) {
			this.ReadOnly = false;
			this.itemId = itemId;
			this._LoadItemFromId(null, null, null);
		}
		
		[Obsolete("Use Item(string itemId")]
		public Item(string itemId, DateTime atTime) {
			this.itemId = itemId;
			this._LoadItemFromId(atTime, atTime, null);
			this.ReadOnly = true;
		}

		/// <summary>
		/// When propertyNames is given, only those properties are created and loaded, and the item
		/// comes back read-only.
		/// </summary>
		public Item(string itemId, DateTime atTime, string[] propertyNames) {
			this.itemId = itemId;
			this._LoadItemFromId(atTime, atTime, propertyNames);
			this.ReadOnly = true;
		}

		public Item(string itemId, DateTime fromTime, DateTime toTime, string[] propertyNames) {
			this.itemId = itemId;
			this._LoadItemFromId(fromTime, toTime, propertyNames);
			this.ReadOnly = true;
		}

		/// <summary>
		/// The header comes from the first row; an empty collection throws MissingItemException.
		/// All rows are then loaded as property values.
		/// </summary>
		public Item(string itemId, ICollection<DataRow> rows) {
			ReadOnly = false;
			this.itemId = itemId;
			DataRow row = _GetFirstRow(rows);
			this._LoadItemHeader(row);
			this.InitProperties(ObjectStatus.Unchanged);
			this._LoadItemPropertiesCore(rows);
			this.status = ObjectStatus.Unchanged;
		}

		public Item(string itemType, string propertyType, object propertyValue, DateTime dateTime) {
			ReadOnly = false;
			this.itemType = itemType;
      // Only the first matching row's ITEM_ID is used when several items match. The item is then
      // reloaded by id, which replaces itemType from the header.
      DataTable table = itemFactory.ItemPropertyGet(itemType, propertyType, propertyValue, dateTime);
      if (table.Rows.Count > 0) {
        this.itemId = table.Rows[0]["ITEM_ID"].ToString();
        this._LoadItemFromId(null, null, null);
      } else {
        throw new VmLogicalException("An item with the provided information does not exist.");
      }        
		}
		#endregion 

		/// <summary>
		/// Unlike Duplicate, this copy keeps the same ItemId and copies hidden properties too, yet
		/// it is still marked New.
		/// </summary>
		public Item Copy() {
			Item newItem = new Item();
			newItem.itemType = this.itemType;
			newItem.itemId = this.itemId;
			newItem.startTime = this.startTime;
			newItem.endTime = this.endTime;
			newItem.status = ObjectStatus.New;
			newItem.ReadOnly = this.ReadOnly;

			foreach (string key in this._propertyLookup.Keys) {
				newItem._propertyLookup.Add(key.Clone() as string, this._propertyLookup[key].Duplicate(newItem.itemId));
			}
			return newItem;
		}

		/// <summary>
		/// used for copying/cloning purposes
		/// </summary>
		/// <returns></returns>
		public Item Duplicate() {
			return this.Duplicate(true);
		}
		/// <summary>
		/// With history, the property value lists are duplicated under a new id. Without history,
		/// the new item gets fresh default properties from its type, and each visible property is
		/// set over the whole span to this item's value one tick before its end. Hidden properties
		/// are never copied in either branch.
		/// </summary>
		public Item Duplicate(bool includePropertyHistory) {
			Item newItem = null;
			if (!includePropertyHistory) {
				newItem = new Item(startTime, endTime, itemType);
			} else {
				newItem = new Item();
				newItem.itemType = this.itemType;
				newItem.itemId = MiscUtils.NewId();
				newItem.startTime = this.startTime;
				newItem.endTime = this.endTime;
				newItem.status = ObjectStatus.New;
				newItem.ReadOnly = this.ReadOnly;
			}

			foreach (string key in this._propertyLookup.Keys) {
        // This looks up the definition for every key present. If the type cache returns null for a
        // key, def.Hidden throws.
        ItemPropertyDef def = ItemTypeDefCache.GetPropertyDef(newItem.itemType, key);
        if (!def.Hidden) {
          if (includePropertyHistory) {
            newItem._propertyLookup.Add(key.Clone() as string, this._propertyLookup[key].Duplicate(newItem.itemId));
          } else {
            // For example, with an end of 2021-01-01 00:00, this reads the value at 2020-12-31
            // 23:59:59.9999999, the last instant inside the span, because the end itself lies
            // outside it.
            newItem.SetPropertyValue(def.Name, newItem.startTime, newItem.endTime, this.GetPropertyValue(def.Name, this.endTime - new TimeSpan(1)));
          }          
        }
			}
			return newItem;
		}
	
		public Item DuplicateWithNameChange() {
			return this.DuplicateWithNameChange(true);
		}
		/// <summary>
		/// Every dated NAME value gets the prefix, not only the latest one. A null name is
		/// formatted as an empty string.
		/// </summary>
		public Item DuplicateWithNameChange(bool includePropertyHistory) {
			Item newItem = this.Duplicate(includePropertyHistory);
			ItemProperty prop = newItem.GetProperty("NAME");

			if (prop != null) {
				for (int i = 0; i < prop.Count; i++) {
					string value = prop[i].Value as string;
					prop[i].Value = string.Format(ResMgr.GetString("Item.CopyPrefix_1", "Copy of {0}"), value);
				}
			}
			return newItem;
		}

		#region Static methods
		public static Item GetItem(string itemId) {
			return new Item(itemId);
		}

		[Obsolete("Use GetItem(string itemId)")]
		public static Item GetItem(string itemId, DateTime atTime) {
			return new Item(itemId, atTime);
		}

		public static Item GetItem(string itemType, string propertyType, object propertyValue, DateTime dateTime) {
			return new Item(itemType, propertyType, propertyValue, dateTime);
		}
		#endregion Static methods
		#endregion Public methods

		#region Public Properties

		private DateTime startTime = ItemDates.Start;
		private DateTime endTime = ItemDates.End;

		#region ItemType
		[DataMember(Order = 1)]
		public string ItemType {
			[DebuggerStepThrough]
			get { return this.itemType; }
			[DebuggerStepThrough]
			set { this.itemType = value; }
		}

		[DataMember(Order = 2)]
		public string ItemId {
			[DebuggerStepThrough]
			get { return this.itemId; }
			[DebuggerStepThrough]
			set { this.itemId = value; }
		}
		#endregion

		private const string NS = "http://velroren.com/services";

		private Dictionary<string, ItemProperty> _propertyLookup = new Dictionary<string, ItemProperty>();
    [XmlIgnore]
		public ICollection<ItemProperty> Properties {
			get {
				return _propertyLookup.Values;
			}
		}

    [XmlIgnore]
    public Dictionary<string, ItemProperty> PropertiesLookup {
      get {
        return _propertyLookup;
      }
      set {
        _propertyLookup = value;
      }
    }

		// This only serializes a property which has values, to keep the serialized item small.
    [DataMember(Order = 6)]
    public ItemProperty[] PropertiesLookupSer {
			get {
				// This is necessary because we do not want to serialize the entire dictionary wholesale, but only those properties
				// which had values over time.
				var results = from ip in this._propertyLookup.Values
											where ip.ValueList.Count > 0
											select ip;

				return results.ToArray();
			}
			// Assigning this replaces the whole lookup. With duplicate property names the last one
			// wins.
			set {
				this._propertyLookup = new Dictionary<string, ItemProperty>();
				foreach (ItemProperty itemProp in value) {
					// do not enumerate and call addrange because we want to overwrite existing matches.
					this._propertyLookup[itemProp.PropertyName] = itemProp;
				}
			}
		}
		#endregion

		#region primarily used by the object builder
		public string GetNameSafe(DateTime dt) {
			return this._GetNameSafe(dt, string.Empty);
		}

		public string GetNameSafe(DateTime dt, string nameIfMissing) {
			return this._GetNameSafe(dt, nameIfMissing);
		}

		private string _GetNameSafe(DateTime dt, string nameIfMissing) {
			string name = null;
			// NAME is tried at dt first, then at the last tick of the item, then at its start. The
			// first non-empty result wins, and any exception just moves on to the next date.
			DateTime[] testDts = new DateTime[] { dt, (this.endTime).AddTicks(-1), this.startTime };
			foreach (DateTime testDt in testDts) {
				try {
					name = this.GetPropertyString("NAME", testDt, null);
				} catch (Exception) {
					name = null;
				}
				if (!string.IsNullOrEmpty(name)) break;
			}
			// The fallback is used only when every attempt gave null; an empty name from the last
			// attempt is returned as is.
			name = name ?? nameIfMissing;
			return name;
		}

		public ItemProperty GetProperty(string property) {
			return this._GetProperty(property);
		}

		private ItemProperty _GetProperty(string propertyName) {
			ItemProperty prop;
			if (!_propertyLookup.TryGetValue(propertyName, out prop)) {
				prop = null;
			}
			return prop;
		}

		/// <summary>
		/// this should be used in nearly all cases instead of passing a refDateTime into GetProperty,
		/// Reason is that you have to pick a old and a new item, 
		/// </summary>
		/// <param name="propertyName"></param>
		/// <param name="start"></param>
		/// <param name="end"></param>
		/// <returns></returns>
		public bool ContainsPropertyValue(string propertyName, DateTime start, DateTime end) {
			bool returnValue = false;
			ItemProperty prop = this._GetProperty(propertyName);
			if (prop != null) {
				//tricky one - see this for reason why this is getting convoluted
				//Imagine when setting a value in NATURAL_VERTICAL_THICKNESS - you are not wanting to
				//overwrite the ABSOLUTE_VERTICAL_THICKNESS value 
				returnValue = prop.ContainsValue(start, end);
			}

			return returnValue;
		}

		public object GetPropertyDbValue(string property, DateTime dt) {
			object value = DBNull.Value;
			ItemProperty prop = this._GetProperty(property);
			if (prop != null) {
				DatedObject dv = prop.ValueAt(dt);
				if (dv != null) value = dv.DbValue;
			}
			return value;
		}

		public object GetPropertyValue(string property, DateTime dt) {
			object value = null; // default
			ItemProperty prop = this._GetProperty(property);
			if (prop != null) {
				DatedObject dv = prop.ValueAt(dt);
				if (dv != null) value = dv.Value;
			}
			return value;
		}

		public bool GetPropertyBool(ItemPropertyDef propDef, DateTime dt, bool valIfNull) {
			return this._GetPropertyBool(propDef.Name, dt, valIfNull);
		}
		public bool GetPropertyBool(string property, DateTime dt, bool valIfNull) {
			return this._GetPropertyBool(property, dt, valIfNull);
		}
		private bool _GetPropertyBool(string property, DateTime dt, bool valIfNull) {
			// The check uses the runtime type name, so only a real Boolean passes; strings or
			// integers such as 1 throw instead of being converted.
			bool value = valIfNull; // default
			object objValue = GetPropertyValue(property, dt);
			if (objValue != null) {
				// Bool and string getters return the default for a missing property name, not only
				// for a missing value.
				if (objValue.GetType().Name != "Boolean") {
					throw new Exception(@"Property " + property + " for " + this.ItemType +
						" id=" + this.ItemId + " is not a boolean");
				}
				value = (bool)objValue;
			}
			return value;
		}
		public bool? GetPropertyBoolean(string property, DateTime dt) {
			bool? value = null; // default
			object objValue = GetPropertyValue(property, dt);
			if (objValue != null) {
				value = Convert.ToBoolean(objValue);
			}
			return value;
		}

    /// <summary>
    /// this function assumes you get a code back and looks up the string value for that code
    /// </summary>
    /// <param name="property"></param>
    /// <param name="dt"></param>
    /// <returns></returns>
    public string GetPropertyCodeListValue(string property, DateTime dt, string valIfNull = null) {
      string value = valIfNull;
      // A value that is not a string, such as a number, is treated as missing and valIfNull is
      // returned.
      string code = this.GetPropertyValue(property, dt) as string;
      if (code != null) {
        value = code;
      }
      return value;
    }

		public string GetPropertyString(ItemPropertyDef propDef, DateTime dt, string valIfNull) {
			return this._GetPropertyString(propDef.Name, dt, valIfNull);
		}
		public string GetPropertyString(string property, DateTime dt, string valIfNull) {
			return this._GetPropertyString(property, dt, valIfNull);
		}
		private string _GetPropertyString(string property, DateTime dt, string valIfNull) {
			string value = valIfNull; // default
			// A non-string value is treated as null here rather than converted.
			string objValue = this.GetPropertyValue(property, dt) as string;
			if (objValue != null) {
				value = objValue as string;
			}
			return value;
		}
		public double GetPropertyDbl(string property, DateTime dt, double valIfNull) {
			double value = valIfNull;
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToDouble(this.GetPropertyValue(property, dt));
			}
			return value;
		}
		public double? GetPropertyDouble(string property, DateTime dt, double? valIfNull) {
			return this._GetPropertyDouble(property, dt, valIfNull);
		}
		public double? GetPropertyDouble(string property, DateTime dt) {
			return this._GetPropertyDouble(property, dt, null);
		}
		private double? _GetPropertyDouble(string property, DateTime dt, double? valueIfNull) {
			double? value = valueIfNull; // default
			object objValue = GetPropertyValue(property, dt);
			if (objValue != null) {
				value = Convert.ToDouble(objValue);
			}
			return value;
		}
		public decimal GetPropertyDec(string property, DateTime dt, decimal valIfNull) {
			decimal value = valIfNull;
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToDecimal(this.GetPropertyValue(property, dt));
			}
			return value;
		}
		public decimal? GetPropertyDecimal(string property, DateTime dt, decimal? valIfNull) {
			return this._GetPropertyDecimal(property, dt, valIfNull);
		}
		public decimal? GetPropertyDecimal(string property, DateTime dt) {
			return this._GetPropertyDecimal(property, dt, null);
		}
		private decimal? _GetPropertyDecimal(string property, DateTime dt, decimal? valueIfNull) {
			decimal? value = valueIfNull; // default
			object objValue = GetPropertyValue(property, dt);
			if (objValue != null) {
				value = Convert.ToDecimal(objValue);
			}
			return value;
		}
		public int GetPropertyInt(string property, DateTime dt, int valIfNull) {
			int value = valIfNull;
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToInt32(this.GetPropertyValue(property, dt));
			}
			return value;
		}
		public int? GetPropertyInteger(string property, DateTime dt, int? valIfNull = null) {
			int? value = valIfNull; // default
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToInt32(this.GetPropertyValue(property, dt));
			}
			return value;
		}

		public long GetPropertyLong(string property, DateTime dt, long valIfNull) {
			long value = valIfNull;
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToInt64(this.GetPropertyValue(property, dt));
			}
			return value;
		}
		public long? GetPropertyNullLong(string property, DateTime dt, long? valIfNull) {
			long? value = valIfNull; // default
			if (this.GetPropertyValue(property, dt) != null) {
				value = Convert.ToInt64(this.GetPropertyValue(property, dt));
			}
			return value;
		}

		public DateTime GetPropertyDateTime(string property, DateTime dt) {
			// Throws MissingPropertyException when the property is unknown or has no value at dt.
			if (this.GetPropertyValue(property, dt) == null) {
				throw new MissingPropertyException(@"Property " + property + " for " + this.ItemType +
					" id=" + this.ItemId + " is not defined at " + dt.ToString());
			}
			return (DateTime)this.GetPropertyValue(property, dt);
		}
		public DateTime? GetPropertyDateTime(string property, DateTime dt, DateTime? valIfNull) {
			DateTime? value = valIfNull; // default
			object objValue = GetPropertyValue(property, dt);
			if (objValue != null) {
				value = TypeConvertUtils.ToNullableDateTime(objValue);
			}
			return value;
		}
		public string GetPropertyString(string property, DateTime dt) {
			if (this.GetPropertyValue(property, dt) == null) {
				throw new MissingPropertyException(@"Property " + property + " for " + this.ItemType +
					" id=" + this.ItemId + " is not defined at " + dt.ToString());
			}
			return (string)this.GetPropertyValue(property, dt);
		}
		public decimal GetPropertyDec(string property, DateTime dt) {
			if (this.GetPropertyValue(property, dt) == null) {
				throw new MissingPropertyException(@"Property " + property + " for " + this.ItemType +
					" id=" + this.ItemId + " is not defined at " + dt.ToString());
			}
			return Convert.ToDecimal(this.GetPropertyValue(property, dt));
		}
		public int GetPropertyInt(string property, DateTime dt) {
			object value = GetPropertyValue(property, dt);
			if (value == null) {
				throw new MissingPropertyException(@"Property " + property + " for " + this.ItemType +
					" id=" + this.ItemId + " is not defined at " + dt.ToString());
			}
			return Convert.ToInt32(value);
		}
		#endregion

		#region property setters
		public void SetProperty(string name, ItemProperty coll) {
			if (this.ReadOnly) throw new ReadOnlyException(@"Cannot set " + name + " of read only Item");
			this._propertyLookup[name] = coll;
		}

		/// <summary>
		/// Another tricky one.  We can't just call SetValue because that will overwrite anything after or before - which we don't
		/// </summary>
		public bool ChangeValueAt(string propertyName, DateTime dt, object value) {
			// The range runs from dt to the item's end. ChangeValueAt on the property receives
			// only dt, so only the start after clipping is used for validation.
			DateTime start = dt; DateTime end = this.endTime;
			return this._SetPropertyValueValidationHelper(propertyName, ref start, ref end).ChangeValueAt(dt, value);
		}

		public void CombineEqualValues(string propertyName) {
			ItemProperty prop = this._GetProperty(propertyName);
			if (prop != null) {
				prop.CombineEqualValues();
			}
		}
		public void CombineEqualValues(string propertyName, int gapHours) {
			ItemProperty prop = this._GetProperty(propertyName);
			if (prop != null) {
				prop.CombineEqualValues(gapHours);
			}
		}

		public void SetValueFrom(string propertyName, DateTime from, object value) {
			// Only the read-only and unknown-name checks matter for the property's SetValueFrom
			// call, since it is passed the unclipped from.
			DateTime start = from; DateTime end = this.endTime;
			this._SetPropertyValueValidationHelper(propertyName, ref start, ref end).SetValueFrom(from, value);
		}

		// Note: that while we are setting to date /time -infinity to +infinity (the range of Sql/Dotnet supported DateTimes), that 
		// the code will truncate this range to the current item's start and end dates. However, I did explicitly say that the
		// values are to be set "to infinity" when the types of constructors were called for by the calling code.
		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, DateTime value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}
		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, string value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, int value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, long value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, decimal value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}

		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, bool value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetPropertyValue(startDateTime, endDateTime, value);
		}

		/// <summary>
		/// We need to continue using start/end instead of from/to because we may be creating a value starting at -inf or ending at +inf
		/// </summary>
		public void SetPropertyValue(string property, DateTime startDateTime, DateTime endDateTime, object value) {
			this._SetPropertyValueValidationHelper(property, ref startDateTime, ref endDateTime).SetValue(startDateTime, endDateTime, value);
		}

		// Just put the boundary checking in here to consolidate a fair amount of duplicated code.
		private ItemProperty _SetPropertyValueValidationHelper(string property, ref DateTime start, ref DateTime end) {
			if (this.ReadOnly) throw new System.Data.ReadOnlyException(
				string.Format(_propertyReadOnlyError, property));

			// Get the property. If it's unknown then throw.
			ItemProperty prop = this._GetProperty(property);
			if (prop == null) {
				throw new InvalidOperationException(
					string.Format(_unknownPropertyError, property));
			}

			// Dates outside the current item range are clipped to the item boundaries, otherwise you get an unhandled exception downstream.
			if (start < this.startTime) {
				start = this.startTime;
			}


			if (end > this.endTime) {
				end = this.endTime;
			}
			return prop;
		}
		#endregion

		#region Status and State management

		[DataMember(Order = 999)]
		public ObjectStatus Status {
			get {
				// The stored status stays Unchanged while individual properties change, so the
				// getter reports PropertyModified on the fly when any property differs. Any other
				// stored status (New, Deleted, ItemModified) is returned as is.
				if (this.status == ObjectStatus.Unchanged) {
					foreach (ItemProperty prop in this._propertyLookup.Values) {
						if (prop.Status != ObjectStatus.Unchanged) return ObjectStatus.PropertyModified;
					}
				}
				return this.status;
			}
			// Setting the status pushes the same value down to every property, so setting
			// Unchanged here also clears per-property changes, as ResetStatus does.
			set {
				this.status = value;
				foreach (ItemProperty prop in this._propertyLookup.Values) {
					if (prop.Status != value) prop.Status = value;
				}
			}
		}

		public void ResetStatus() {
			this.status = ObjectStatus.Unchanged;
			foreach (ItemProperty prop in this._propertyLookup.Values) {
				if (prop.Status != ObjectStatus.Unchanged) prop.Status = ObjectStatus.Unchanged;
			}
		}

		public void Delete() {
			if (this.ReadOnly) throw new ReadOnlyException(@"Cannot Delete readOnly Item");
			this.status = ObjectStatus.Deleted;
		}
		#endregion

		#region Date Management
		[XmlIgnore]
		public DateBound DateBound {
			get { return new DateBound(this.startTime, this.endTime); }
		}

		/// <summary>
		/// Changing the StartTime will resize all nonDeleted properties
		/// NOTE: If you change start time to later than end time and pass that into the Item constructor
		/// it will (should) throw an exception. The reason we don't do any sort of "enforcing" of that in 
		/// these properties is that it precludes us from ever having an item that has start > end - and we
		/// need to support that in some cases - specifically to represent ObjectStatus.Deleted.
		/// </summary>
		[Obsolete("Use Start instead")]
		[XmlIgnore]
		public DateTime StartTime {
			[DebuggerStepThrough]
			get { return Start; }
			[DebuggerStepThrough]
			set { Start = value; }
		}
		[DataMember(Order = 3)]
		public DateTime Start {
			// Absolutely critical to synchronize item/property boundaries
			get {
				return this.startTime;
			}
			// No check keeps Start before End. Every property gets the new item start so their own
			// bounds follow the item, and StartChanged fires only when the value actually differs.
			set {
				if (this.ReadOnly) throw new ReadOnlyException(@"Cannot set StartTime of readOnly Item");
				bool firingEvent = this.startTime != value;
				this.startTime = value;
				// Indicate the start change (we don't really care what the old value was
				foreach (ItemProperty prop in this._propertyLookup.Values) {
					// critical - isolate ItemProperty from ItemCollection
					prop.ItemStartTime = value;
				}
				// This reads the computed Status, so PropertyModified is replaced by ItemModified,
				// while New and Deleted are kept.
				if (this.Status != ObjectStatus.Deleted && this.Status != ObjectStatus.New) this.status = ObjectStatus.ItemModified;
				if (firingEvent && StartChanged != null) StartChanged(this, EventArgs.Empty);
			}
		}

		[Obsolete("Use End instead")]
		[XmlIgnore]
		public DateTime EndTime {
			[DebuggerStepThrough]
			get { return End; }
			[DebuggerStepThrough]
			set { End = value; }
		}
		[DataMember(Order = 4)]
		public DateTime End {
			get {
				return this.endTime;
			}
			set {
				if (this.ReadOnly) throw new ReadOnlyException(@"Cannot set EndTime of readOnly Item");
				// Unlike Start, no change event is raised here, even when the value differs.
				this.endTime = value;
				if (this._propertyLookup != null) {
					foreach (ItemProperty prop in this._propertyLookup.Values) {
						// critical - isolate ItemProperty from ItemCollection
						prop.ItemEndTime = value;
					}
				}
				if (this.Status != ObjectStatus.Deleted && this.Status != ObjectStatus.New) this.status = ObjectStatus.ItemModified;
			}
		}
		#endregion

		#region Access control
		[DataMember(Order = 5)]
		public bool ReadOnly {
			get;
			set;
		}
		#endregion

		#region Private methods
		/// <summary>
		/// considered "Private". Replaces what was previously a constructor used if you didn't know the x/y of the enclosing 
		/// ItemCollection (e.g. might be Environment, global, client or Well)
		/// Starting / ending dates for this also range between +/- Infinity DateTime
		/// </summary>
		private void _LoadItemFromId(DateTime? startTime, DateTime? endTime, string[] propertyNames) {
			DataTable table = null;

			// Setup the call based on which gets passed in.
			if (propertyNames != null) {
        table = ItemFactory.ItemPropertiesGet(this.itemId, startTime.Value, endTime.Value, propertyNames);
			} else if (startTime != null && endTime != null) {
        table = ItemFactory.ItemPropertiesGet(this.itemId, startTime.Value, endTime.Value);
			} else if (this.itemId != null) {
        table = ItemFactory.ItemPropertiesGet(this.itemId);
			} else {
				throw new VmLogicalException("No matching itemFactory method could be found.");
			}

			if (table == null) {
				throw new MissingItemException("Item " + this.itemId + " does not exist");
			}

			// because we don't know the top-level item type.
			this._LoadItemHeader(table.Rows.Count > 0 ? table.Rows[0] : null);

			if (propertyNames != null) {
				this.InitProperties(propertyNames, ObjectStatus.Unchanged);
			} else {
				this.InitProperties(ObjectStatus.Unchanged);
			}

			this._LoadItemPropertiesCore(table);
			this.status = ObjectStatus.Unchanged;
		}

		private void InitProperties(ObjectStatus status) {
			// Cached properties.
      var task = ItemTypeDefCache.GetPropertyDefsAsync(this.itemType);
      // Blocks until the definitions are loaded.
      task.Wait();
      foreach (ItemPropertyDef definition in task.Result.Values) {
        this._propertyLookup[definition.Name] = new ItemProperty("ITEM", this.itemType, this.itemId, definition, this.startTime, this.endTime, status);
      }
		}

		private void InitProperties(string[] propertyNames, ObjectStatus status) {
			for (int i = 0; i < propertyNames.Length; i++) {
        // A name the type cache does not know gives a null definition, and definition.Name then
        // throws.
        ItemPropertyDef definition = ItemTypeDefCache.GetPropertyDef(this.itemType, propertyNames[i]);
        this._propertyLookup[definition.Name] = new ItemProperty("ITEM", this.itemType, this.itemId, definition, this.startTime, this.endTime, status);
			}
		}

		private void _LoadItemHeader(DataRow row) {
			if (row == null) {
				throw new MissingItemException(@"Cannot initialize Item object. Missing item data.");
			}

			this.startTime = (DateTime)row["START_DATETIME"];
			this.endTime = (DateTime)row["END_DATETIME"];

			// Not only Item type, but this is essential to deal with matching up the property IDs stored as PropertyColumns on PropertyDef
			this.itemType = row["ITEM_TYPE"] as string;
		}

		/// <summary>
		/// Safe way to get rows - used by a couple of different methods in Item
		/// </summary>
		private static DataRow _GetFirstRow(ICollection<DataRow> rows) {
			DataRow returnValue = null;
			foreach (DataRow row in rows) {
				returnValue = row;
				break;
			}
			return returnValue;
		}
		private void _LoadItemPropertiesCore(ICollection<DataRow> rows) {
			if (rows.Count > 0) {
				DateBound itemBound = new DateBound(this.startTime, this.endTime);
				DataRow sampleRow = _GetFirstRow(rows);
				int typeOrdinal = sampleRow.Table.Columns["PROPERTY_TYPE"].Ordinal;
				int startOrdinal = sampleRow.Table.Columns["PROPERTY_START"].Ordinal;
				int endOrdinal = sampleRow.Table.Columns["PROPERTY_END"].Ordinal;
				int rowIdOrdinal = sampleRow.Table.Columns["ROW_ID"].Ordinal;
				int versionOrdinal = sampleRow.Table.Columns["VERSION"].Ordinal;
				foreach (DataRow row in rows) {
					this._LoadItemPropertyRow(itemBound, row, typeOrdinal, startOrdinal, endOrdinal, rowIdOrdinal, versionOrdinal);
				}
			}
		}

		private void _LoadItemPropertiesCore(DataTable table) {
			if (table.Rows.Count > 0) {
				DateBound itemBound = new DateBound(this.startTime, this.endTime);
				int typeOrdinal = table.Columns["PROPERTY_TYPE"].Ordinal;
				int startOrdinal = table.Columns["PROPERTY_START"].Ordinal;
				int endOrdinal = table.Columns["PROPERTY_END"].Ordinal;
				int rowIdOrdinal = table.Columns["ROW_ID"].Ordinal;
				int versionOrdinal = table.Columns["VERSION"].Ordinal;
				foreach (DataRow row in table.Rows) {
					this._LoadItemPropertyRow(itemBound, row, typeOrdinal, startOrdinal, endOrdinal, rowIdOrdinal, versionOrdinal);
				}
			}
		}

    /// <summary>
    /// Rows whose PROPERTY_START is DBNull are skipped entirely. A row is also skipped when its
    /// span lies wholly before or wholly after the item's own span; overlapping or enclosing spans
    /// are kept.
    /// </summary>
    private void _LoadItemPropertyRow(DateBound itemBound, DataRow row, int propertyTypeOrdinal, int propertyStartOrdinal, int propertyEndOrdinal, int propertyRowIdOrdinal, int propertyVersionOrdinal) {
			if (row[propertyStartOrdinal] != DBNull.Value) {
				string propertyType = row[propertyTypeOrdinal].ToString();

				DateTime start = (DateTime)row[propertyStartOrdinal];
				DateTime end = (DateTime)row[propertyEndOrdinal];
				DateBound propBound = new DateBound(start, end);
				DateBoundRelativePosition relativePosition = DateBound.GetRelativePosition(itemBound, propBound);

				// Only AfterEnd (value wholly before the item) and BeforeStart (wholly after) are
				// rejected here, so a value that only partly overlaps the item is still added with its
				// original row dates.
				if (!(new DateBoundRelativePosition[] { 
					DateBoundRelativePosition.AfterEnd, 
					DateBoundRelativePosition.BeforeStart 
				}.Contains(relativePosition)
				)) {
          var task1 = ItemTypeDefCache.GetPropertyDefAsync(this.ItemType, propertyType);
          task1.Wait();
          var propDef = task1.Result;
          if (propDef == null) {
						throw new Exception("Undefined property " + propertyType + " for " + this.itemType + " ItemID:" + this.itemId);
					}
					// The value is read from the column named by the definition's PropertyColumn,
					// not from a fixed column, so each property type can keep its value in a
					// different column of the same row.
					object value = row[propDef.PropertyColumn];

					// this provides the creation-on-demand of an ItemProperty - 
					ItemProperty collection = this._GetProperty(propertyType);
          // Note, not a _propertyLookup leak, because the check above ensures it is only called once per property.
					if (collection == null) {
						collection = new ItemProperty("ITEM", this.itemType, this.itemId, propDef, this.startTime, this.endTime, ObjectStatus.Unchanged);
						this._propertyLookup.Add(propertyType, collection);
					}
					DatedObject proValue = new DatedObject(
						(DateTime)row[propertyStartOrdinal],
						(DateTime)row[propertyEndOrdinal],
						propDef,
						value,
            TypeConvertUtils.ToString(row[propertyRowIdOrdinal]),
            TypeConvertUtils.ToString(row[propertyVersionOrdinal]));

					collection.Add(proValue); // note: may as well be AddNewOrUpdate in this constructor
					collection.Status = ObjectStatus.Unchanged;

					// LAST_UPDT_DATE is optional in the row set; when the column exists, .Value
					// throws if that row holds no date.
					if (row.Table.Columns.Contains("LAST_UPDT_DATE")) {
						proValue.LastUpdateDate = row.GetNullableDateTime("LAST_UPDT_DATE", DataRowVersion.Default).Value;
					}
				}
			}
		}
		#endregion

		#region static method to initialize serializers, conflicts with different threads calling it, protect by lock
		private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
		private static XmlSerializer dtSer = null;
		private static XmlSerializer valueSer = null;

		/// <summary>
		/// Check under the read lock, create under the write lock. Two threads may both see null
		/// and each create the serializers; the last assignment wins.
		/// </summary>
		private static void InitSerializers(){
			try {
				bool created = false;
				using (new ReaderLock(_lock)) {
					if (valueSer == null)
						created = true;
				}
				if (created) {
					using (new WriterLock(_lock)) {
						dtSer = new XmlSerializer(typeof(DateTime));
						valueSer = new XmlSerializer(typeof(ItemProperty), NS);
					}
				}
			} catch (Exception e) {
				throw new Exception("Error compiling serializers", e);
			}
		}
		#endregion

		#region serialization code
		public void WriteXml(XmlWriter w) {
			Item.InitSerializers();
			// write out attributes
			w.WriteAttributeString("ItemType", NS, this.itemType);
			w.WriteAttributeString("ItemId", NS, this.itemId);
			w.WriteAttributeString("Status", NS, this.status.ToString());
			w.WriteAttributeString("ReadOnly", NS, this.ReadOnly.ToString());
			// write out dates
			dtSer.Serialize(w, this.startTime);
			dtSer.Serialize(w, this.endTime);

			// write out properties
			w.WriteStartElement("Props", NS);
			foreach (ItemProperty prop in this._propertyLookup.Values) {
				w.WriteStartElement("ItemProp", NS);
				valueSer.Serialize(w, prop);
				w.WriteEndElement();
			}
			w.WriteEndElement();
		}

		public void ReadXml(XmlReader r) {
			Item.InitSerializers();
			// read attributes
			this.itemType = r.ReadAttributeAsString("ItemType", NS);
			this.itemId = r.ReadAttributeAsString("ItemId", NS);
			this.status = (ObjectStatus)Enum.Parse(typeof(ObjectStatus), r.ReadAttributeAsString("Status", NS), true);
			this.ReadOnly = Boolean.Parse(r.ReadAttributeAsString("ReadOnly", NS));
			// read dates
			r.Read();
			this.startTime = (DateTime)dtSer.Deserialize(r);
			this.endTime = (DateTime)dtSer.Deserialize(r);

			ItemProperty val = null;

			// read properties
			r.ReadStartElement("Props", NS);
			// Each ItemProp wrapper is closed only when the reader stops on its end tag. A
			// duplicate property name makes Add throw.
			while (r.NodeType != XmlNodeType.EndElement) {
				r.ReadStartElement("ItemProp", NS);
				val = (ItemProperty)valueSer.Deserialize(r);
				this._propertyLookup.Add(val.PropertyName, val);
				if (r.Name == "ItemProp" && r.NodeType == XmlNodeType.EndElement) {
					r.ReadEndElement();
				}
			}
			r.ReadEndElement(); //we should be at the end Props tag
		}
		#endregion

		#region SubItems
		/// <summary>
		/// For now we only need to be able to synch up to a single point in time. 
		/// NOTE - it is possible for this to report more than one subtype at the sametime
		/// it is up to the caller of this method to interpret that correctly.
		/// </summary>
		public List<SubTypeDefinition> GetSubTypes(DateTime dt) {
			return this._GetSubTypes(dt);
		}
		/// <summary>
		/// The default subtype is added only when no subtype matches at dt. The null check
		/// afterwards can never fire, because the list was already used.
		/// </summary>
		public List<SubTypeDefinition> GetSubTypesOrDefault(DateTime dt, string itemType) {
			List<SubTypeDefinition> subTypes = this._GetSubTypes(dt);
			if (subTypes.Count == 0) {
				subTypes.Add(SubTypeDefinition.CreateDefault(itemType));
			}
			if (subTypes == null) { // Should never happen
				throw new VmLogicalException("Could not resolve SubTypeOrDefault.");
			}
			return subTypes;
		}

		private List<SubTypeDefinition> _GetSubTypes(DateTime dt) {
			var returnValue = new List<SubTypeDefinition>();
			if (!string.IsNullOrEmpty(this.itemType)) {
				var subTypeDefs = ItemSubTypeDefCache.GetSubTypeDefs(this.itemType);
				foreach (SubTypeDefinition subType in subTypeDefs) {
					if (subType.IsItemOfSubType(this, dt)) {
						returnValue.Add(subType);
					}
				}
			}
			return returnValue;
		}
		#endregion

		/// <summary>
		/// Only clears the property lookup; the item's fields are left as they are.
		/// </summary>
		public void Dispose() {
			if (this._propertyLookup != null) {
				this._propertyLookup.Clear();
			}
		}

  }
}
