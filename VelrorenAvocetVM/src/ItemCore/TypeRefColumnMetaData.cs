/*
 * Supplies fixed table and column names for TYPE_REF and TYPE_REF_LAYER by overriding
 * ColumnMetaDataBase members. It works through a single instance created on first read. Each array
 * is built once on first read and then shared by every caller. Of the 12 columns, comparison keeps
 * TYPE, PROPERTY_NAME, VALID_TYPE, LAYER_NAME and HIDDEN and drops the seven bookkeeping columns.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  public class TypeRefColumnMetaData : ColumnMetaDataBase
  {
    static TypeRefColumnMetaData _instance;

    string[] _allColumnNames, _comparisonColumnNames, _keyColumnNames, _layerKeyColumnNames;

    public static TypeRefColumnMetaData Instance
    {
      get
      {
        if ( _instance == null )
        {
          _instance = new TypeRefColumnMetaData();
        }
        return _instance;
      }
    }

    public override string ResolvedTableName
    {
      get
      {
        return "TYPE_REF";
      }
    }

    public override string LayerTableName
    {
      get
      {
        return "TYPE_REF_LAYER";
      }
    }

    public override string[] AllColumnNames
    {
      get
      {
        if ( _allColumnNames == null )
        {
          _allColumnNames = new string[] 
          {
           "TYPE",
           "PROPERTY_NAME",
           "VALID_TYPE",
           "LAST_UPDT_USER",
           "LAST_UPDT_DATE",
           "VERSION",
           "DB_ID",
           "ROW_ID",
           "STATUS",
           "REV_GRP_ID",
           "LAYER_NAME",
           "HIDDEN"
          };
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
          _comparisonColumnNames = new string[]
          {
          "TYPE",
          "PROPERTY_NAME",
          "VALID_TYPE",
          "LAYER_NAME",
          "HIDDEN"
          };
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
          // All three data columns form the key, so a row carries only LAYER_NAME and HIDDEN
          // beyond its key. A different VALID_TYPE means a different key.
          _keyColumnNames = new string[]
          {
           "TYPE",
           "PROPERTY_NAME",
           "VALID_TYPE"
          };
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
          // Adds LAYER_NAME to the three key columns, so rows that differ only in their layer have
          // different layer keys.
          _layerKeyColumnNames = new string[]
          {
          "TYPE",
          "PROPERTY_NAME",
          "VALID_TYPE",
          "LAYER_NAME"
          };
        }
        return _layerKeyColumnNames;
      }
    }
  }
}
