/*
 * Supplies fixed table and column names for the CODE_LIST table and its CODE_LIST_LAYER table by
 * overriding ColumnMetaDataBase members. One instance is created on the first read of Instance and
 * reused after that. Each column array is built on its first read, and the same array is returned
 * on every later read. The 35 columns drop to 28 for comparison by removing the seven bookkeeping
 * columns LAST_UPDT_USER through REV_GRP_ID. LayerKeyColumnNames is the key with LAYER_NAME added.
 */
using Velroren.AvocetVM.Utilities;

namespace  Velroren.AvocetVM.ItemCore
{

  public class CodeListColumnMetaData : ColumnMetaDataBase
  {
    static CodeListColumnMetaData _instance;

    string[] _allColumnNames, _comparisonColumnNames, _keyColumnNames, _layerKeyColumnNames,
      _nullableKeyColumnNames;

    public static CodeListColumnMetaData Instance
    {
      get
      {
        if ( _instance == null )
        {
          _instance = new CodeListColumnMetaData();
        }
        return _instance;
      }
    }

    public override string ResolvedTableName
    {
      get
      {
        return "CODE_LIST";
      }
    }

    public override string LayerTableName
    {
      get
      {
        return "CODE_LIST_LAYER";
      }
    }

    public override string[] AllColumnNames
    {
      get
      {
        // Built once and then shared, so a caller that writes into the returned array changes what
        // every later read sees.
        if ( _allColumnNames == null )
        {
          _allColumnNames= new string[] {"LIST_TYPE", "CULTURE", "CODE", "CODE_TEXT", "PARENT", "LEGACY_CODE", "VAL1", "VAL2", "VAL3", "VAL4", "VAL5", "VAL6", "VAL7", "VAL8" , "VAL9", "VAL10",
                                    "DATE1", "DATE2", "DATE3", "DATE4", "DATE5", "CHAR1", "CHAR2", "CHAR3", "CHAR4", "CHAR5",
                                    "LAYER_NAME", "HIDDEN", "LAST_UPDT_USER", "LAST_UPDT_DATE", "VERSION", "DB_ID", "ROW_ID", "STATUS", "REV_GRP_ID"};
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
          _comparisonColumnNames = new string[] { "LIST_TYPE", "CULTURE", "CODE", "CODE_TEXT", "PARENT", "LEGACY_CODE", "VAL1", "VAL2", "VAL3", "VAL4", "VAL5", "VAL6", "VAL7", "VAL8", "VAL9", "VAL10",
                                      "DATE1", "DATE2", "DATE3", "DATE4", "DATE5", "CHAR1", "CHAR2", "CHAR3", "CHAR4", "CHAR5",
                                      "LAYER_NAME", "HIDDEN" };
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
          // A code is identified by list type, culture, code and parent together, so the same CODE
          // value can appear under a different parent or culture.
          _keyColumnNames = new string[] { "LIST_TYPE", "CULTURE", "CODE", "PARENT" };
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
          _layerKeyColumnNames = new string[] { "LIST_TYPE", "CULTURE", "CODE", "PARENT", "LAYER_NAME" };
        }
        return _layerKeyColumnNames;
      }
    }

    public override string[] NullableKeyColumnNames
    {
      get
      {
        if ( _nullableKeyColumnNames == null )
        {
          // PARENT is the only key column listed as nullable. LIST_TYPE, CULTURE and CODE are not
          // in this list.
          _nullableKeyColumnNames = new string[] { "PARENT" };
        }
        return _nullableKeyColumnNames;
      }
    }
  }
}
