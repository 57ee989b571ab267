/*
 * Supplies fixed table and column names for the TYPE_LINK table and its TYPE_LINK_LAYER table by
 * overriding ColumnMetaDataBase members. It works through one instance created on first read. Each
 * column array is built on its first read, and the same array is returned afterward. The
 * comparison columns are the 21 columns minus the seven bookkeeping ones, which leaves 14.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  public class TypeLinkColumnMetaData : ColumnMetaDataBase
  {
    static TypeLinkColumnMetaData _instance;

    string[] _allColumnNames, _comparisonColumnNames, _keyColumnNames, _layerKeyColumnNames;

    public static TypeLinkColumnMetaData Instance {
      get 
      {
        if ( _instance == null )
        {
          _instance = new TypeLinkColumnMetaData();
        }
        return _instance;
      }
    }
    public override string ResolvedTableName {
      get {
        return "TYPE_LINK";
      }
    }

    public override string LayerTableName {
      get {
        return "TYPE_LINK_LAYER";
      }
    }

    public override string[] AllColumnNames
    {
      get 
      {
        if ( _allColumnNames == null )
        {
          _allColumnNames = new string[] { "TYPE", "FROM_TYPE", "FROM_TYPE_CLASS", "FROM_CARDINALITY", "TO_TYPE", "TO_TYPE_CLASS", "TO_CARDINALITY", "COLL_TYPE", "COLL_TYPE_CLASS", "SYSTEM", "MANDATORY", "RELATION_EDIT_CLASS", "LAST_UPDT_USER", "LAST_UPDT_DATE", "VERSION", "DB_ID", "ROW_ID", "STATUS", "REV_GRP_ID", "LAYER_NAME", "HIDDEN" };
        }
        return _allColumnNames;
      }
    }
    public override string[] ComparisonColumnNames
    {
      get 
      {
        if ( _comparisonColumnNames == null )
        {
          _comparisonColumnNames = new string[] { "TYPE", "FROM_TYPE", "FROM_TYPE_CLASS", "FROM_CARDINALITY", "TO_TYPE", "TO_TYPE_CLASS", "TO_CARDINALITY", "COLL_TYPE", "COLL_TYPE_CLASS", "SYSTEM", "MANDATORY", "RELATION_EDIT_CLASS", "LAYER_NAME", "HIDDEN" };
        }
        return _comparisonColumnNames;
      }
    }
    public override string[] KeyColumnNames
    {
      get
      {
        if ( _keyColumnNames == null )
        {
          // Only the type and the from and to types with their classes form the key. A change to
          // cardinality, collection type, SYSTEM, MANDATORY or RELATION_EDIT_CLASS therefore keeps
          // the same key.
          _keyColumnNames = new string[] { "TYPE", "FROM_TYPE", "FROM_TYPE_CLASS", "TO_TYPE", "TO_TYPE_CLASS" };
        }
        return _keyColumnNames;
      }
    }

    public override string[] LayerKeyColumnNames
    {
      get
      {
        if ( _layerKeyColumnNames == null )
        {
          // Adds LAYER_NAME to the key, so rows that differ only in their layer have different
          // layer keys.
          _layerKeyColumnNames = new string[] { "TYPE", "FROM_TYPE", "FROM_TYPE_CLASS", "TO_TYPE", "TO_TYPE_CLASS", "LAYER_NAME" };
        }
        return _layerKeyColumnNames;
      }
    }
  }
}
