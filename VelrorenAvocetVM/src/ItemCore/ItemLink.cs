/*
 * Represents a dated, typed link from one item to another, optionally inside a collection item,
 * together with link properties whose values change over time. New links check their type against
 * ItemTypeDefCache, get a fresh id and one ItemProperty per property definition of the type.
 * Existing links are read through the shared static factory as a header row plus property rows, or
 * built from a table or row array the caller already holds. Status combines the link's own status
 * with its properties' statuses, and header setters mark the link modified unless it is new or
 * deleted. Links loaded for a time range are read-only, and typed getters return the value in
 * force at a given time.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System.Data;
using System.Threading;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Threading;

namespace Velroren.AvocetVM.ItemCore
{
  /// <summary>
  /// Owns its property dictionary, keyed by property name, and releases it in Dispose by clearing
  /// it.
  /// </summary>
  [DataContractAttribute]
  public class ItemLink : IDisposable
  {
    //Used to initialize the factory class
    private static ItemLinkFactoryBase itemLinkFactory = new ItemLinkFactoryBase();

    #region XML Serializers

    /// <summary>
    /// One lock guards both serializers for every instance; InitSerializers reads the slot under
    /// the reader lock and creates the serializers under the writer lock.
    /// </summary>
    private static ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();
    private static XmlSerializer dtSer = null;
    private static XmlSerializer valueSer = null;

    #endregion XML Serializers

    /// <summary>
    /// Replacing the factory affects every later load in the process, including loads already under
    /// way on other threads once they reach their next factory call.
    /// </summary>
    [XmlIgnore]
    public static ItemLinkFactoryBase ItemLinkFactory
      {
      get { return itemLinkFactory;  }
      set { itemLinkFactory=value; }
      }

    /// <summary>
    /// Leaves every field at its default, with no properties and the status at the enum's default
    /// value; _Clone and GetItemLink() start from this empty shell.
    /// </summary>
    public ItemLink()
    {
    }

    /// <summary>
    /// Copies each item's type and id, so a null fromItem or toItem raises a NullReferenceException
    /// before any validation.
    /// </summary>
    public ItemLink( string linkType, Item fromItem, Item toItem,  DateTime startTime, DateTime endTime )
        : this(linkType, fromItem.ItemType, fromItem.ItemId, toItem.ItemType, toItem.ItemId, startTime, endTime)
    {
    }

    /// <summary>
    /// Throws before any field is set if the link type has no definition, then gives the link a new
    /// id and builds one empty property per definition of that type, all marked New.
    /// </summary>
    public ItemLink( string linkType, 
                     string fromType, string fromId,
                     string toType, string toId,
                     DateTime startTime, DateTime endTime )
    {
      //defined in link properties collection?
      if ( ItemTypeDefCache.GetItemDef(linkType) == null )
        throw new Exception( string.Format("Type {0} does not exist", linkType));
      this.linkType = linkType;
      this.linkId = MiscUtils.NewId();
      this.startTime = startTime;
      this.endTime = endTime;
      this.fromType = fromType;
      this.fromId = fromId;
      this.toType = toType;
      this.toId = toId;

      // Must run after linkType, linkId and the times are set, because each ItemProperty is
      // created from them.
      InitProperties( ObjectStatus.New );
      status = ObjectStatus.New;
    }

    /// <summary>
    /// This constructor should only be used to create a new workflow item.
    /// This constructor was build to explicitly create workflows.
    /// </summary>
    /// <param name="linkType">type of the link</param>
    /// <param name="fromType">type of FromItem</param>
    /// <param name="toType">type of ToItem</param>
    /// <param name="startTime">start time of the link</param>
    /// <param name="endTime">end time of the link</param>
    public ItemLink(string linkType,
                     string fromType,
                     string toType,
                     DateTime startTime, DateTime endTime)
    {
      //defined in link properties collection?
      if (ItemTypeDefCache.GetItemDef(linkType) == null)
        throw new Exception(string.Format("Type {0} does not exist", linkType));
      // Builds a link with no endpoint ids: fromId and toId keep their empty-string defaults.
      this.linkType = linkType;
      this.linkId = MiscUtils.NewId();
      this.startTime = startTime;
      this.endTime = endTime;
      this.fromType = fromType;
      this.toType = toType;

      InitProperties(ObjectStatus.New);
      status = ObjectStatus.New;
    }

    public ItemLink(string linkType, Item fromItem, Item toItem, Item collItem, DateTime startTime, DateTime endTime)
              : this(linkType, fromItem.ItemType, fromItem.ItemId, toItem.ItemType, toItem.ItemId, collItem.ItemType, collItem.ItemId, startTime, endTime)
    {
    }

    /// <summary>
    /// The collection fields are set only after the chained constructor has built the properties,
    /// so the properties never receive them.
    /// </summary>
    public ItemLink(string linkType,
                    string fromType, string fromId,
                    string toType, string toId,
                    string collType, string collId,
                    DateTime startTime, DateTime endTime)
        : this(linkType, fromType, fromId, toType, toId, startTime, endTime)
    {
      this.collectionType = collType;
      this.collectionId = collId;
    }

    public ItemLink(   string linkType,
                       string linkId,
                       string fromType, string fromId,
                       string toType, string toId,
                       string collType, string collId,
                       DateTime startTime, DateTime endTime )
    {
      // Builds a header-only link with no properties, for data the caller already has.
      this.linkType = linkType;
      this.linkId = linkId;
      this.startTime = startTime;
      // The EndTime setter runs while the dictionary is still empty, so nothing propagates; the
      // status assignment below overwrites any modified mark that setter leaves.
      this.EndTime = endTime;
      this.fromType = fromType;
      this.fromId = fromId;
      this.toType = toType;
      this.toId = toId;
      this.collectionType = collType;
      this.collectionId = collId;
      this.status = ObjectStatus.Unchanged;
      // Any SetPropertyValue call on this object throws ReadOnlyException.
      this.isReadOnly = true;
    }

    
    public ItemLink Duplicate()
    {
      // The copy gets a new id and New status, so each copied property goes through
      // ItemProperty.Duplicate under that new id.
      return _Clone( this, MiscUtils.NewId(), ObjectStatus.New );
    }

    /// <summary>
    /// clone for read only purposes
    /// </summary>
    /// <returns></returns>
    public ItemLink Clone()
    {
      // Keeps the id and the current status field, so properties are copied with
      // ItemProperty.Clone rather than Duplicate.
      return _Clone(this, linkId, status);
    }

    /// <summary>
    /// Copies every header field and the read-only flag, then copies each property under the given
    /// id. Status New chooses Duplicate and any other status chooses Clone; for example,
    /// Duplicate() passes New, while Clone() on an Unchanged link passes Unchanged.
    /// </summary>
    private static ItemLink _Clone(ItemLink template, string linkId, ObjectStatus status)
    {
      ItemLink link = new ItemLink();
      link.linkType = template.linkType;
      link.linkId = linkId;
      link.startTime = template.startTime;
      link.EndTime = template.EndTime;
      link.fromType = template.fromType;
      link.fromId = template.fromId;
      link.toType = template.toType;
      link.toId = template.toId;
      link.collectionType = template.collectionType;
      link.collectionId = template.collectionId;
      link.status = status;
      link.isReadOnly = template.isReadOnly;
      foreach (string propName in template._propertyLookup.Keys)
      {
        if (status == ObjectStatus.New)
        {
          link._propertyLookup.Add(propName, template._propertyLookup[propName].Duplicate(linkId));
        }
        else
        {
          link._propertyLookup.Add(propName, template._propertyLookup[propName].Clone(linkId));
        }
      }
      return link;
    }

    /// <summary>
    /// Order matters: the header load supplies linkType and the times that InitProperties needs,
    /// and InitProperties creates the entries that loadLinkProperties fills with values.
    /// </summary>
    public ItemLink( string linkId )
    {
      this.linkId = linkId;
      loadLinkHeader();
      InitProperties(ObjectStatus.Unchanged);
      loadLinkProperties();
      // Set last so that loading does not leave the link looking edited.
      status = ObjectStatus.Unchanged;
    }

    /// <summary>
    /// Loads only property values overlapping the given range and marks the link read-only.
    /// </summary>
    public ItemLink(string linkId, DateTime fromTime, DateTime toTime)
    {
      this.linkId = linkId;
      LoadLinkFromId(fromTime, toTime);
      isReadOnly = true;
    }

    /// <summary>
    /// Passes atTime as both range ends, so only values in force at that instant are requested, for
    /// the named properties only.
    /// </summary>
    public ItemLink(string linkId, DateTime atTime, string[] propertyNames)
    {
      this.linkId = linkId;
      LoadLinkFromId(atTime, atTime, propertyNames);
      isReadOnly = true;
    }

    /// <summary>
    /// Creates entries just for the named properties before loading their values in the range.
    /// </summary>
    public ItemLink(string linkId, DateTime fromTime, DateTime toTime, string[] propertyNames)
    {
      this.linkId = linkId;
      LoadLinkFromId(fromTime, toTime, propertyNames);
      isReadOnly = true;
    }

    /// <summary>
    /// The table may hold rows for many links; both the header and the property loads pick out this
    /// link's rows by LINK_ID.
    /// </summary>
    public ItemLink(string linkId, DataTable table)
    {
      this.linkId = linkId;
      loadLinkHeader(table);
      InitProperties(ObjectStatus.Unchanged);
      loadLinkProperties(table);
      status = ObjectStatus.Unchanged;
    }

    /// <summary>
    /// Used for caching reasons
    /// </summary>
    public ItemLink(string linkId, DataRow[] rows)
    {
      this.linkId = linkId;
      loadLinkHeader(rows);
      InitProperties(ObjectStatus.Unchanged);
      loadLinkProperties(rows);
      status = ObjectStatus.Unchanged;
    }

    #region STATIC ITEM DECLARATIONS

    public static ItemLink GetItemLink()
    {
      return new ItemLink();
    }

    public static ItemLink GetItemLink(string linkId)
    {
      // Reads the link and all its properties through the factory; throws if the link does not
      // exist.
      return new ItemLink(linkId);
    }

    public static ItemLink GetItemLink(string linkType, string fromType, string fromId,
                                      string toType, string toId,
                                      DateTime startTime, DateTime endTime)
    {
      return new ItemLink(linkType, fromType, fromId, toType, toId,
                         startTime, endTime);                                             
    }

    public static ItemLink GetItemLink(string linkType, string fromType, string fromId,
                                      string toType, string toId,
                                      string collType, string collId,
                                      DateTime startTime, DateTime endTime)
    {
      return new ItemLink(linkType, fromType, fromId, toType, toId,
                         collType, collId, startTime, endTime); 
    }


    /// <summary>
    /// Sorting by LINK_ID groups each link's rows together, so a link is built only when the id
    /// changes. For ids A, B, A the sorted order is A, A, B, which yields two links, each built
    /// from the whole table.
    /// </summary>
    public static List<ItemLink> GetItemLinks(DataTable table)
    {
      List<ItemLink> list = new List<ItemLink>();
      DataView view = new DataView(table);
      view.Sort = "LINK_ID";
      string lastId = string.Empty;
      foreach (var rv in view)
      {
        // Rows are read through the sorted view; the table's own row order is left as it is.
        string linkId = ((DataRowView)rv).Row["LINK_ID"] as string;
        if (linkId != lastId)
        {
          list.Add(new ItemLink(linkId, table));
          lastId = linkId;
        }
      }
      return list;
    }

    /// <summary>
    /// Creates a new ItemLink and sets the ItemLink's ID to the passed in linkId.
    /// </summary>
    /// <param name="linkId">Link ID of the ItemLink to create.</param>
    /// <param name="linkType">Link type of the ItemLink.</param>
    /// <param name="fromType">From Item type of the ItemLink.</param>
    /// <param name="fromId">From Item ID of the ItemLink.</param>
    /// <param name="toType">To Item type of the ItemLink.</param>
    /// <param name="toId">To Item ID of the ItemLink.</param>
    /// <param name="startTime">Start date/time of the ItemLink.</param>
    /// <param name="endTime">End date/time of the ItemLink.</param>
    /// <returns>ItemLink that was created.</returns>
    public static ItemLink Create(string linkId, string linkType, string fromType, string fromId, 
        string toType, string toId, DateTime startTime, DateTime endTime)
    {
        // The constructor validates the type, assigns a generated id and builds properties under
        // that id.
        var link = new ItemLink(linkType, fromType, fromId, toType, toId, startTime, endTime);
        // The id is replaced after construction, and the properties are rebuilt under that id.
        link.linkId = linkId;
        // Assigning by dictionary indexer replaces each entry under the same property name, so the
        // rebuilt properties carry the new id and no duplicates remain.
        link.InitProperties(ObjectStatus.New);

        return link;
    }

    #endregion

    [DataMember]
    public ObjectStatus Status
    {
      // When the link itself is Unchanged, any property with a different status makes the link
      // report PropertyModified; every other link status is returned as it is, whatever its
      // properties hold.
      get
      {
        //this handles cases where the properties were not loaded
        if (status == ObjectStatus.Unchanged)
        {
          foreach (ItemProperty itemProp in _propertyLookup.Values)
          {
            if (itemProp.Status != ObjectStatus.Unchanged)
              return ObjectStatus.PropertyModified;
          }
        }
        return status;
      }

      set
      {
        // Pushes the new status down to every property, so reading Status afterwards returns the
        // assigned value.
        status = value;
        foreach (ItemProperty itemProp in _propertyLookup.Values)
        {
          if (itemProp.Status != status)
            itemProp.Status = value;
        }
      }
    }

    /// <summary>
    /// Marks the link and every property Unchanged, for example after a save, so Status reports
    /// Unchanged until the next edit.
    /// </summary>
    public void ResetStatus()
    {
      status = ObjectStatus.Unchanged;
      foreach (ItemProperty itemProp in _propertyLookup.Values)
      {
        if (itemProp.Status != ObjectStatus.Unchanged)
          itemProp.Status = ObjectStatus.Unchanged;
      }
    }

    private bool isReadOnly;
    private ObjectStatus status;

    /// <summary>
    /// With changePropertyEndDate true, the EndTime setter moves each property's ItemEndTime.
    /// Otherwise the field is set directly and false is passed on to each property's
    /// SetItemEndDate. Both paths mark the link modified.
    /// </summary>
    public void SetEndDate(DateTime endDate, bool changePropertyEndDate = true )
    {
        if ( changePropertyEndDate )
            this.EndTime = endDate;
        else
        {
            this.endTime = endDate;
            if (_propertyLookup != null)
            {
                foreach (var prop in _propertyLookup.Values)
                {
                    prop.SetItemEndDate(endDate, false);
                }
            }
            SetItemModified();
        }
    }

    /// <summary>
    /// Only the link's own status changes; properties keep theirs, and Status reports Deleted
    /// because the Unchanged check no longer applies.
    /// </summary>
    public void Delete()
    {
      status = ObjectStatus.Deleted;
    }

    private const string NS = "http://vendor.example/services";

    private string linkType = "";
    private string linkId = "";
    private string fromType = "";
    private string fromId = "";
    private string toType = "";
    private string toId = "";
    private string collectionType = "";
    private string collectionId = "";
    /// <summary>
    /// Default validity bounds for a link whose times are never set.
    /// </summary>
    private DateTime startTime = ItemDates.Start;
    private DateTime endTime = ItemDates.End;

    [DataMember]
    public string LinkType
    {
      get { return linkType; }
      set { linkType = value; }
    }

    [DataMember]
    public string LinkId
    {
      get { return linkId; }
      set { linkId = value; }
    }

    /// <summary>
    /// Builds a new DateBound on each call, so later time changes do not affect a bound already
    /// returned.
    /// </summary>
    [XmlIgnore]
    public DateBound DateBound
    {
      get
      {
         return new DateBound(startTime, endTime);
      }
    }

    [DataMember]
    public DateTime StartTime
    {
      get { return startTime; }
      // Also copies the new start to every property's ItemStartTime and marks the link modified.
      set
      {
        startTime = value;
        //propagate to link properties
        foreach (ItemProperty prop in _propertyLookup.Values)
          prop.ItemStartTime = value;
        SetItemModified();
      }
    }

    /// <summary>
    /// Sets end time of the link
    /// </summary>
    [DataMember]
    public DateTime EndTime
    {
      get { return endTime; }
      // Also copies the new end to every property's ItemEndTime when the dictionary exists, then
      // marks the link modified.
      set
      {
        endTime = value;
          //propagate to link properties
          if (_propertyLookup != null)
          {
              foreach (ItemProperty prop in _propertyLookup.Values)
                  prop.ItemEndTime = value;
          }
        SetItemModified();
      }
    }

    [DataMember]
    public string FromType
    {
      get { return fromType; }
      // Each endpoint and collection setter marks the link modified, through the rule in
      // SetItemModified.
      set { fromType = value; SetItemModified(); }
    }
    [DataMember]
    public string FromId
    {
      get { return fromId; }
      set { fromId = value; SetItemModified(); }
    }
    [DataMember]
    public string ToType
    {
      get { return toType; }
      set { toType = value; SetItemModified(); }
    }
    [DataMember]
    public string ToId
    {
      get { return toId; }
      set { toId = value; SetItemModified(); }
    }
    [DataMember]
    public string CollectionType
    {
      get { return collectionType; }
      set { collectionType = value; SetItemModified(); }
    }
    [DataMember]
    public string CollectionId
    {
      get { return collectionId; }
      set { collectionId = value; SetItemModified(); }
    }

    [XmlIgnore]
    public ReadOnlyCollectionWrapper<ItemProperty> Properties
    {
      get
      {
        // The wrapper is built over the live dictionary values rather than a snapshot.
        return new ReadOnlyCollectionWrapper<ItemProperty>(_propertyLookup.Values);
      }
    }

    /// <summary>
    /// Keyed by property name; Create, InitProperties and SetProperty overwrite existing entries,
    /// while the property loaders add only names that are not already present.
    /// </summary>
    private Dictionary<string, ItemProperty> _propertyLookup = new Dictionary<string, ItemProperty>();

    //required to serialize
    [XmlIgnore]
    public Dictionary<string, ItemProperty> PropertiesLookup
    {
      get
      {
        return _propertyLookup;
      }
      set
      {
        _propertyLookup = value;
      }
    }

    /// <summary>
    /// Data contract form of the dictionary: the getter returns a copied list, and the setter
    /// rebuilds the dictionary keyed by each property's PropertyName, so with duplicate names the
    /// last one wins.
    /// </summary>
    [DataMember]
    public List<ItemProperty> PropertiesLookupSer
    {
      get
      {
        return new List<ItemProperty>(_propertyLookup.Values);
      }
      set
      {
        _propertyLookup = new Dictionary<string, ItemProperty>();
        foreach (ItemProperty itemProp in value)
          _propertyLookup[itemProp.PropertyName] = itemProp;
      }
    }

    /// <summary>
    /// Need to keep supporting for backwards compatibility for Windows Forms.
    /// </summary>
    /// <param name="property"></param>
    /// <returns></returns>
    public ItemProperty GetProperty(string property)
    {
      return _GetProperty(property);
    }

    /// <summary>
    /// Returns null rather than throwing for an unknown name, which lets callers choose between a
    /// default and an exception.
    /// </summary>
    private ItemProperty _GetProperty(string propertyName)
    {
      ItemProperty property;
      if (!_propertyLookup.TryGetValue(propertyName, out property))
        property = null;
      return property;
    }


    /// <summary>
    /// For a dated property obtains the corresponding value of the instance.
    /// At a particular date
    /// </summary>
    /// <param name="property">name of the property we are interested in</param>
    /// <param name="dt">time at which we want the value calculated</param>
    /// <returns></returns>
    public object GetPropertyDbValue( string property, DateTime dt )
    {
      // DBNull.Value is returned both for an unknown property and for one with no value at dt.
      object ob = DBNull.Value;
      ItemProperty itemProp = _GetProperty( property );
      if (itemProp != null)
      {
        DatedObject dObj = itemProp.ValueAt(dt);
        if (dObj != null)
          ob = dObj.DbValue;
      }
      return ob;
    }

    /// <summary>
    /// Returns null for an unknown property or when no dated value covers dt; the typed getters
    /// below all build on this.
    /// </summary>
    public object GetPropertyValue( string property, DateTime dt )
    {
      //Get the Parent property
      object val = null;
      ItemProperty itemProp = _GetProperty( property );
      if ( itemProp != null )
      {
        DatedObject dObj = itemProp.ValueAt( dt );
        if ( dObj != null )
          val = dObj.Value;
      }
      return val;
    }



    /// <summary>
    /// Compares the runtime type name, so a non-null value of any other type throws instead of
    /// being converted.
    /// </summary>
    public bool GetPropertyBool( string property, DateTime dt, bool valIfNull )
    {
      bool boolVal = valIfNull;
      object val = GetPropertyValue( property, dt );
      if ( val != null )
      {
        if ( val.GetType().Name != "Boolean" )
          throw new Exception( "Property " + property + " for " + this.LinkType + " id=" + this.LinkId + " is not a boolean" );
        else
          boolVal = (bool)val;
      }
      return boolVal;
    }

    /// <summary>
    /// Any non-string value, like a missing one, yields valIfNull.
    /// </summary>
    public string GetPropertyCodeListValue(string property, DateTime dt, string valIfNull)
    {
      string stringVal = valIfNull;
      string sVal = GetPropertyValue(property, dt) as string;
      if (sVal != null)
          stringVal = sVal;
      return stringVal;
    }

    /// <summary>
    /// A value of another type is not converted: the as cast gives null and valIfNull is returned.
    /// </summary>
    public string GetPropertyString( string property, DateTime dt, string valIfNull )
    {
      //get value
      string stringVal = valIfNull;
      string sVal = GetPropertyValue( property, dt ) as string;
      if ( sVal != null )
        stringVal = sVal;
      return stringVal;
    }

    /// <summary>
    /// Calls GetPropertyValue twice and unboxes directly, so a stored value that is not a boxed
    /// decimal, such as a boxed int, throws InvalidCastException.
    /// </summary>
    public decimal GetPropertyDec( string property, DateTime dt, decimal valIfNull )
    {
      decimal decVal = valIfNull;
      if ( GetPropertyValue( property, dt ) != null )
        decVal = (decimal)GetPropertyValue( property, dt );

      return decVal;
    }

    public decimal? GetPropertyDecimal( string property, DateTime dt, decimal? valIfNull )
    {
      return _GetPropertyDecimal( property, dt, valIfNull );
    }

    public decimal? GetPropertyDecimal(string property, DateTime dt)
    {
      return _GetPropertyDecimal(property, dt, null);
    }

    /// <summary>
    /// Convert.ToDecimal accepts any convertible value, so a boxed int 5 returns 5m and the numeric
    /// string "2.5" returns 2.5m.
    /// </summary>
    private decimal? _GetPropertyDecimal( string property, DateTime dt, decimal? valueIfNull )
    {
      decimal? dec = valueIfNull;

      object val = GetPropertyValue( property, dt );
      if ( val != null )
      {
        dec = Convert.ToDecimal( val );
      }
      return dec;
    }

    /// <summary>
    /// Convert.ToInt32 rounds to the nearest even integer, so a stored 2.5m gives 2 and 3.5m gives
    /// 4.
    /// </summary>
    public int GetPropertyInt( string property, DateTime dt, int valIfNull )
    {
      int intVal = valIfNull;
      if ( GetPropertyValue( property, dt ) != null )
        intVal = Convert.ToInt32( GetPropertyValue( property, dt ) );

      return intVal;
    }
    /// <summary>
    /// These overloads with no default throw when no value covers dt and then cast directly, so the
    /// stored type must match exactly.
    /// </summary>
    public DateTime GetPropertyDateTime( string property, DateTime dt )
    {
      if ( GetPropertyValue( property, dt ) == null )
        throw new Exception( "Property " + property + " for " + this.LinkType + " id=" + this.LinkId + " is not defined at " + dt.ToString() );

      return (DateTime)GetPropertyValue( property, dt );
    }

    public string GetPropertyString( string property, DateTime dt )
    {
      if ( GetPropertyValue( property, dt ) == null )
        throw new Exception( "Property " + property + " for " + this.LinkType + " id=" + this.LinkId + " is not defined at " + dt.ToString() );

      return (string)GetPropertyValue( property, dt );
    }

    public decimal GetPropertyDec( string property, DateTime dt )
    {
      if ( GetPropertyValue( property, dt ) == null )
        throw new Exception( "Property " + property + " for " + this.LinkType + " id=" + this.LinkId + " is not defined at " + dt.ToString() );

      return (decimal)GetPropertyValue( property, dt );
    }

    public int GetPropertyInt( string property, DateTime dt )
    {
      if ( GetPropertyValue( property, dt ) == null )
        throw new Exception( "Property " + property + " for " + this.LinkType + " id=" + this.LinkId + " is not defined at " + dt.ToString() );

      return (int)GetPropertyValue( property, dt );
    }

    /// <summary>
    /// Adds or replaces the entry under name with no read-only check and no check that name matches
    /// the property's own name.
    /// </summary>
    public void SetProperty( string name, ItemProperty coll )
    {
      _propertyLookup[name] = coll;
    }
    
    /// <summary>
    /// Each SetPropertyValue overload first refuses read-only links, then throws for a name missing
    /// from the dictionary, so only properties built by InitProperties or a load can be set.
    /// </summary>
    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, DateTime val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      if (itemProp == null)
        throw new Exception( string.Format( "Unknown property : {0}", property ) );
      itemProp.SetPropertyValue( startDateTime, endDateTime, val );
    }

    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, string val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      if (itemProp == null)
        throw new Exception( string.Format( "Unknown property : {0}", property ) );

      itemProp.SetPropertyValue( startDateTime, endDateTime, val );
    }

    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, int val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      if (itemProp == null)
        throw new Exception( string.Format( "Unknown property : {0}", property ) );

      itemProp.SetPropertyValue( startDateTime, endDateTime, val );
    }

    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, decimal val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      if (itemProp == null)
        throw new Exception( string.Format( "Unknown property : {0}", property ) );

      itemProp.SetPropertyValue( startDateTime, endDateTime, val );
    }

    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, bool val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      // This overload throws InvalidOperationException for an unknown name, where the others throw
      // a plain Exception.
      if (itemProp == null)
        throw new InvalidOperationException( string.Format( "Unknown property : {0}", property ) );

      itemProp.SetPropertyValue( startDateTime, endDateTime, val );
    }

    public void SetPropertyValue( string property, DateTime startDateTime, DateTime endDateTime, object val )
    {
      if ( isReadOnly )
        throw new ReadOnlyException( "Cannot set " + property + " of read only Item" );

      ItemProperty itemProp = _GetProperty( property );
      if (itemProp == null)
        throw new Exception( string.Format( "Unknown property : {0}", property ) );

      // The untyped overload goes through ItemProperty.SetValue rather than SetPropertyValue.
      itemProp.SetValue( startDateTime, endDateTime, val );
    }

    /// <summary>
    /// Same steps and order as the linkId constructor, applied to an existing instance.
    /// </summary>
    private void LoadLinkFromId()
    {
      loadLinkHeader();
      InitProperties(ObjectStatus.Unchanged);
      loadLinkProperties();
      status = ObjectStatus.Unchanged;
    }

    private void LoadLinkFromId(DateTime startTime, DateTime endTime)
    {
      loadLinkHeader();
      InitProperties(ObjectStatus.Unchanged);
      loadLinkProperties(startTime, endTime);
      status = ObjectStatus.Unchanged;
    }

    /// <summary>
    /// Only the named properties are created and loaded.
    /// </summary>
    private void LoadLinkFromId(DateTime startTime, DateTime endTime, string[] propertyNames)
    {
      loadLinkHeader();
      InitProperties(propertyNames, ObjectStatus.Unchanged);
      loadLinkProperties(startTime, endTime, propertyNames);
      status = ObjectStatus.Unchanged;
    }

    /// <summary>
    /// Does not load value, load first before setting the status
    /// </summary>
    /// <param name="status"></param>
    private void InitProperties(ObjectStatus status)
    {
      // Creates one entry per definition of linkType, using the link's current id and times; these
      // give no values, which the loaders add afterwards.
      SerializableDictionary<string, ItemPropertyDef> propDefs = ItemTypeDefCache.GetPropertyDefs(linkType);
        foreach (ItemPropertyDef propDef in propDefs.Values)
        {
          _propertyLookup[propDef.Name] = new ItemProperty("LINK", linkType, linkId, propDef, startTime, endTime, status);
        }
    }

    private void InitProperties(string[] propertyNames, ObjectStatus status)
    {
        for (int i = 0; i < propertyNames.Length; i++)
        {
            // Looks up each named definition individually, so the order of propertyNames sets the
            // order of creation.
            ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(linkType, propertyNames[i]);
            _propertyLookup[propDef.Name] = new ItemProperty("LINK", linkType, linkId, propDef, startTime, endTime, status);
        }
    }

    private void loadLinkHeader()
    {
      // An empty result means the id is unknown, which is reported before the row filter below
      // would fail.
      DataTable dt = itemLinkFactory.LinkGet(linkId);
      if (dt.Rows.Count < 1)
        throw new Exception("Item Link " + linkId + " does not exist" );

      loadLinkHeader(dt);
    }


    private void loadLinkHeader(DataTable dt)
    {
      // Single quotes in the id are doubled so the DataTable filter expression stays well formed;
      // if no row matches, indexing [0] throws IndexOutOfRangeException.
      DataRow dr = dt.Select("LINK_ID='" + (linkId ?? string.Empty).Replace("'", "''") + "'")[0];
      // Direct casts throw InvalidCastException on DBNull, so these columns must be filled; the
      // collection columns use ToString, so a DBNull there becomes an empty string.
      startTime = (DateTime)dr["START_DATETIME"];
      endTime = (DateTime)dr["END_DATETIME"];
      linkType = (string)dr["LINK_TYPE"];
      fromType = (string)dr["FROM_ITEM_TYPE"];
      fromId = (string)dr["FROM_ITEM_ID"];
      toType = (string)dr["TO_ITEM_TYPE"];
      toId = (string)dr["TO_ITEM_ID"];
      collectionType = dr["COLL_ITEM_TYPE"].ToString();
      collectionId = dr["COLL_ITEM_ID"].ToString();
    }

    private void loadLinkHeader(DataRow[] rows)
    {
      // Takes the header from the first row only; the other rows are expected to repeat the same
      // header values.
      DataRow dr = rows[0];
      startTime = (DateTime)dr["START_DATETIME"];
      endTime = (DateTime)dr["END_DATETIME"];
      linkType = (string)dr["LINK_TYPE"];
      fromType = (string)dr["FROM_ITEM_TYPE"];
      fromId = (string)dr["FROM_ITEM_ID"];
      toType = (string)dr["TO_ITEM_TYPE"];
      toId = (string)dr["TO_ITEM_ID"];
      collectionType = dr["COLL_ITEM_TYPE"].ToString();
      collectionId = dr["COLL_ITEM_ID"].ToString();
    }

    private void loadLinkProperties()
    {
      DataTable dt = itemLinkFactory.LinkPropertiesGet(linkId);
      // Only a null table is treated as a missing link; an empty table leaves every property
      // without values.
      if (dt == null)
        throw new Exception("Link " + linkId + " does not exist");
      loadLinkProperties(dt);
    }

    private void loadLinkProperties(DateTime fromTime, DateTime toTime  )
    {
      DataTable dt = itemLinkFactory.LinkPropertiesGet(linkId, fromTime, toTime);
      if (dt == null)
        throw new Exception("Link " + linkId + " does not exist");
      loadLinkProperties(dt);
    }

    private void loadLinkProperties(DateTime fromTime, DateTime toTime, string[] propertyNames)
    {
      DataTable dt = itemLinkFactory.LinkPropertiesGet(linkId, fromTime, toTime, propertyNames);
      if (dt == null)
        throw new Exception("Link " + linkId + " does not exist");
      loadLinkProperties(dt);
    }

    private void loadLinkProperties(DataTable table)
    {
      // Column positions are looked up once so each row is read by ordinal rather than by name.
      int propertyTypeOrdinal = table.Columns["PROPERTY_TYPE"].Ordinal;
      int propStartDtOrdinal = table.Columns["PROPERTY_START"].Ordinal;
      int propEndDtOrdinal = table.Columns["PROPERTY_END"].Ordinal;
      int rowIdOrdinal = table.Columns["ROW_ID"].Ordinal;
      int versionOrdinal = table.Columns["VERSION"].Ordinal;
      string propertyType;
      string currentPropType = "";
      // Selects this link's rows from a table that may hold several links, with the same quote
      // doubling as the header filter.
      DataRow[] rows = table.Select("LINK_ID='" + (linkId ?? string.Empty).Replace("'", "''") + "'");
      ItemProperty itemProp = null;
      object val = null;
      foreach (DataRow dr in rows)
      {
        propertyType = dr[propertyTypeOrdinal].ToString();
        // currentPropType stays empty, so every row with a non-empty PROPERTY_TYPE adds one dated
        // value to its property.
        if (propertyType != currentPropType)
        {
          ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(linkType, propertyType);

          // Fail early by finding null propDef and throwing helpful message
          // instead of throwing Null Ref error several lines down because the null
          // is passed several levels deep.
          if (propDef == null)
          {
              throw new Exception("Undefined property " + propertyType + " for " + linkType + " ItemID:" + this.linkId);
          }

          // Each property definition names the column that holds its value, so properties of
          // different data types can share one row layout.
          val = dr[propDef.PropertyColumn];

          itemProp = _GetProperty(propertyType);
          // A property type that InitProperties did not create, for example one omitted from a
          // named subset, gets its own entry here.
          if (itemProp == null)
          {
            itemProp = new ItemProperty("ITEM", linkType, linkId, propDef, startTime, endTime, ObjectStatus.Unchanged);
            _propertyLookup.Add(propertyType, itemProp);
          }
          itemProp.Add(new DatedObject((DateTime)dr[propStartDtOrdinal], (DateTime)dr[propEndDtOrdinal], propDef
            , val, TypeConvertUtils.ToString(dr[rowIdOrdinal]), TypeConvertUtils.ToString(dr[versionOrdinal])));
          // Reset after adding so that loaded values do not show as edits in the Status getter.
          itemProp.Status = ObjectStatus.Unchanged;
        }
      }
    }

    private void loadLinkProperties(DataRow[] rows)
    {
      // Null or empty input leaves the properties without values, but the row-array constructor
      // has already read rows[0] for the header by this point.
      if (rows == null || rows.Length==0)
        return;

      DataRow dr = rows[0];
      // The ordinals come from the first row's table, so every row in the array must share that
      // table's columns.
      int propertyTypeOrdinal = dr.Table.Columns["PROPERTY_TYPE"].Ordinal;
      int propStartDtOrdinal = dr.Table.Columns["PROPERTY_START"].Ordinal;
      int propEndDtOrdinal = dr.Table.Columns["PROPERTY_END"].Ordinal;
      int rowIdOrdinal = dr.Table.Columns["ROW_ID"].Ordinal;
      int versionOrdinal = dr.Table.Columns["VERSION"].Ordinal;
      string propertyType;
      string currentPropType = "";
      ItemProperty itemProp = null;
      object val = null;
      for (int i=0;i<rows.Length;i++)
      {
        // As in the table overload, every row with a non-empty property type adds one dated value.
        propertyType = rows[i][propertyTypeOrdinal].ToString();
        if (propertyType != currentPropType)
        {
          ItemPropertyDef propDef = ItemTypeDefCache.GetPropertyDef(linkType, propertyType);

          // Fail early by finding null propDef and throwing helpful message
          // instead of throwing Null Ref error several lines down because the null
          // is passed several levels deep.
          if (propDef == null)
          {
              throw new Exception("Undefined property " + propertyType + " for " + linkType + " ItemID:" + this.linkId);
          }

          val = rows[i][propDef.PropertyColumn];

          itemProp = _GetProperty(propertyType);
          if (itemProp == null)
          {
            itemProp = new ItemProperty("ITEM", linkType, linkId, propDef, startTime, endTime, ObjectStatus.Unchanged);
            _propertyLookup.Add(propertyType, itemProp);
          }
          itemProp.Add(new DatedObject((DateTime)rows[i][propStartDtOrdinal], (DateTime)rows[i][propEndDtOrdinal], propDef
            , val, TypeConvertUtils.ToString(rows[i][rowIdOrdinal]), TypeConvertUtils.ToString(rows[i][versionOrdinal])));
          itemProp.Status = ObjectStatus.Unchanged;
        }
      }
    }


    private void SetItemModified()
    {
        // If an item already has a status of new, deleted, or itemModified then we do not want to update 
        // the status. If the status is new then the create will do the right thing. If the status is 
        // delete or itemModified then the link has already been updated once and we do not want to update 
        // the status on additional modifications.
        if (this.status != ObjectStatus.Deleted && this.status != ObjectStatus.New)
        {
            // For example, an Unchanged or PropertyModified link becomes ItemModified, while a New
            // or Deleted one keeps its status.
            this.status = ObjectStatus.ItemModified;
        }
    }

    /// <summary>
    /// Used when the object has been passed by value and we want to decompile the XML
    /// </summary>
    private static void InitSerializers()
    {
      // Any failure while constructing the serializers is rethrown wrapped, with the original kept
      // as the inner exception.
      try
      {
        bool b = false;
        using (new ReaderLock(_lock))
        {
          // The check is done under the shared lock and the lock is released before the writer
          // lock is taken.
          b = (valueSer == null);
        }
        if (b)
        {
          using (new WriterLock(_lock))
          {
            dtSer = new XmlSerializer(typeof(DateTime));
            valueSer = new XmlSerializer(typeof(ItemProperty));
          }
        }
      }
      catch ( Exception e )
      {
        throw new Exception( "Error compiling serializers", e );
      }
    }

    #region IDisposable Members

    /// <summary>
    /// Clears the shared dictionary in place, so any Properties wrapper over it shows no entries,
    /// and later property reads return null or their defaults.
    /// </summary>
    public void Dispose()
    {
        if (_propertyLookup != null)
            _propertyLookup.Clear();
    }

    #endregion
  }

}
