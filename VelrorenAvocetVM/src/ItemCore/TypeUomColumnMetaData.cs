/*
 * Supplies fixed table and column names for TYPE_UOM and TYPE_UOM_LAYER by overriding
 * ColumnMetaDataBase members. The single instance and each column array are created on first read
 * through the ?? operator, which assigns and returns in one expression. The same objects are
 * returned afterward. This table has no HIDDEN column, so comparison covers only PROPERTY_CLASS,
 * UOM, LENGTH, DECIMALS and LAYER_NAME.
 */
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
  public class TypeUomColumnMetaData : ColumnMetaDataBase
  {
    static TypeUomColumnMetaData _instance;

    string[] _allColumnNames = null;
    string[] _comparisonColumnNames = null;
    string[] _keyColumnNames = null;
    string[] _layerKeyColumnNames = null;

    public static TypeUomColumnMetaData Instance
    {
      get
      {
        return _instance ?? ( _instance = new TypeUomColumnMetaData() );
      }
    }

    public override string ResolvedTableName
    {
      get
      {
        return "TYPE_UOM";
      }
    }

    public override string LayerTableName
    {
      get
      {
        return "TYPE_UOM_LAYER";
      }
    }

    public override string[] AllColumnNames
    {
      get
      {
        return _allColumnNames ?? ( _allColumnNames = new string[] {
      "PROPERTY_CLASS",
      "UOM",
      "LENGTH",
      "DECIMALS",
      "LAYER_NAME",
      "ROW_ID",
      "LAST_UPDT_USER",
      "LAST_UPDT_DATE",
      "VERSION",
      "DB_ID",
      "STATUS",
      "REV_GRP_ID"} );
      }
    }

    public override string[] ComparisonColumnNames
    {
      get
      {
        return _comparisonColumnNames ?? ( _comparisonColumnNames = new string[] {
      "PROPERTY_CLASS",
      "UOM",
      "LENGTH",
      "DECIMALS",
      "LAYER_NAME"} );
      }
    }

    public override string[] KeyColumnNames
    {
      get
      {
        // PROPERTY_CLASS alone is the key, so UOM, LENGTH and DECIMALS play no part in identifying
        // a row. The layer key adds LAYER_NAME.
        return _keyColumnNames ?? ( _keyColumnNames = new string[] {"PROPERTY_CLASS"} );
      }
    }

    public override string[] LayerKeyColumnNames
    {
      get
      {
        return _layerKeyColumnNames ?? ( _layerKeyColumnNames = new string[] {
      "PROPERTY_CLASS",
      "LAYER_NAME"} );
      }
    }
  }
}
