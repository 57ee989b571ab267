/*
 * Supplies the fixed names of the TYPE_PROPERTY table, its TYPE_PROPERTY_LAYER table and their
 * column sets through the ColumnMetaDataBase properties. Instance creates one shared object on
 * first read, and each column array is built on its first read and then cached, so every later
 * read returns the same array object. NullableKeyColumnNames is not overridden and stays empty.
 * The layout follows TypeColumnMetaData, with PROPERTY_NAME added to both key sets.
 */
namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Helper class used by ItemDefCacheFactoryDefault single TYPE_PROPERTY table query implementation.
	/// </summary>
	public class TypePropertyColumnMetaData : ColumnMetaDataBase
	{
		private static TypePropertyColumnMetaData _instance;

		public TypePropertyColumnMetaData()
		{
		}

		public static TypePropertyColumnMetaData Instance
		{
			get
			{
				// Created on first use; the public constructor still allows separate instances,
				// each with its own cached arrays.
				if (_instance == null)
				{
					_instance = new TypePropertyColumnMetaData();
				}
				return _instance;
			}
		}


		#region Implementation of MetaDataBase
		public override string ResolvedTableName
		{
			get
			{
				// Base table name; LayerTableName below gives the matching layer table.
				return "TYPE_PROPERTY";
			}
		}

		public override string LayerTableName
		{
			get
			{
				return "TYPE_PROPERTY_LAYER";
			}
		}

		private string[] _allColumnNames;
		public override string[] AllColumnNames
		{
			get
			{
				// Built once with 35 names; later reads return this same array, so callers should
				// not change its elements.
				if (_allColumnNames == null)
				{
					_allColumnNames = new string[] 
					{
                        "TYPE",
                        "PROPERTY_NAME",
                        "PROP_GRP",
                        "PROP_GRP_PRNT",
                        "LABEL_ID",
                        "COLUMN_NAME",
                        "PROPERTY_TYPE",
                        "PROPERTY_CLASS",
                        "UNICODE",
                        "CODE_LIST",
                        "CODE_LIST_FLTR",
                        "CODE_LIST_LVL",
                        "ALLOW_MULTI_EDIT",
                        "PARENT_CL_PROP",
                        "PROP_UNIQUE",
                        "VALUE_FILTER",
                        "UI_EDIT_CLASS",
                        "SORT_ORDER",
                        "MANDATORY",
                        "HIDDEN",
                        "IS_KEY",
                        "LENGTH",
                        "DECIMALS",
                        "UOM",
                        "CHANGE_INTERVAL",
                        "DEFAULT_VALUE",
                        "DEF_ACCUM_FUNC",
                        "LAST_UPDT_USER",
                        "LAST_UPDT_DATE",
                        "VERSION",
                        "DB_ID",
                        "ROW_ID", 
                        "STATUS",
                        "REV_GRP_ID",
                        "LAYER_NAME"
                     };
				}
				return _allColumnNames;
			}
		}

		private string[] _comparisonColumnNames;
		public override string[] ComparisonColumnNames
		{
			get
			{
				// Holds AllColumnNames minus LAST_UPDT_USER, LAST_UPDT_DATE, VERSION, DB_ID,
				// ROW_ID, STATUS and REV_GRP_ID, which leaves 28 of the 35 columns. LAYER_NAME
				// stays in.
				if (_comparisonColumnNames == null)
				{
					_comparisonColumnNames = new string[] 
					{
                        "TYPE",
                        "PROPERTY_NAME",
                        "PROP_GRP",
                        "PROP_GRP_PRNT",
                        "LABEL_ID",
                        "COLUMN_NAME",
                        "PROPERTY_TYPE",
                        "PROPERTY_CLASS",
                        "UNICODE",
                        "CODE_LIST",
                        "CODE_LIST_FLTR",
                        "CODE_LIST_LVL",
                        "ALLOW_MULTI_EDIT",
                        "PARENT_CL_PROP",
                        "PROP_UNIQUE",
                        "VALUE_FILTER",
                        "UI_EDIT_CLASS",
                        "SORT_ORDER",
                        "MANDATORY",
                        "HIDDEN",
                        "IS_KEY",
                        "LENGTH",
                        "DECIMALS",
                        "UOM",
                        "CHANGE_INTERVAL",
                        "DEFAULT_VALUE",
                        "DEF_ACCUM_FUNC",
                        "LAYER_NAME"
                    };
				}
				return _comparisonColumnNames;
			}
		}

		private string[] _keyColumnNames;
		public override string[] KeyColumnNames
		{
			get
			{
				if (_keyColumnNames == null)
				{
					// A property row is identified by its type and property name together, so the
					// same PROPERTY_NAME can appear under different types.
					_keyColumnNames = new string[] { "TYPE", "PROPERTY_NAME" };
				}
				return _keyColumnNames;
			}
		}

		private string[] _layerKeyColumnNames;
		public override string[] LayerKeyColumnNames
		{
			get
			{
				if (_layerKeyColumnNames == null)
				{
					// The layer key is the base key plus LAYER_NAME, so one property can have one
					// row per layer.
					_layerKeyColumnNames = new string[] { "TYPE", "PROPERTY_NAME", "LAYER_NAME" };
				}
				return _layerKeyColumnNames;
			}
		}
		#endregion
	}
}
