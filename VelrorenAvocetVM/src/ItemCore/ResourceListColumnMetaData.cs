/*
 * Supplies fixed table and column names for the RESOURCE_LIST table and its RESOURCE_LIST_LAYER
 * table by overriding ColumnMetaDataBase members. Instance is created on first read and reused.
 * Each column array is built once, and the same array is returned afterward. The 13 columns reduce
 * to 6 for comparison by dropping the seven bookkeeping columns LAST_UPDT_USER through REV_GRP_ID.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  public class ResourceListColumnMetaData : ColumnMetaDataBase
  {
    static ResourceListColumnMetaData _instance;

    string[] _allColumnNames, _comparisonColumnNames, _keyColumnNames, _layerKeyColumnNames;

    public static ResourceListColumnMetaData Instance
    {
      get
      {
        if ( _instance == null )
        {
          _instance = new ResourceListColumnMetaData();
        }
        return _instance;
      }
    }

    public override string ResolvedTableName
    {
      get
      {
        return "RESOURCE_LIST";
      }
    }

    public override string LayerTableName
    {
      get
      {
        return "RESOURCE_LIST_LAYER";
      }
    }

    public override string[] AllColumnNames
    {
      get
      {
        if ( _allColumnNames == null )
        {
          _allColumnNames = new string[] { "CULTURE", "ID", "SHORT_LABEL", "MOBILE_LABEL", "LAST_UPDT_USER", "LAST_UPDT_DATE", "VERSION", "DB_ID", "ROW_ID", "STATUS", "REV_GRP_ID", "LAYER_NAME",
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
          _comparisonColumnNames = new string[] { "CULTURE", "ID", "SHORT_LABEL", "MOBILE_LABEL", "LAYER_NAME", "HIDDEN" };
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
          // A resource is keyed by culture and ID, so one ID has a separate row for each culture.
          // The layer key adds LAYER_NAME to these two columns.
          _keyColumnNames = new string[] { "CULTURE", "ID" };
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
          _layerKeyColumnNames = new string[] { "CULTURE", "ID", "LAYER_NAME" };
        }
        return _layerKeyColumnNames;
      }
    }
  }
}
