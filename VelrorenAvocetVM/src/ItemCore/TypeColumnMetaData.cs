/*
 * Supplies the fixed names of the TYPE table, its TYPE_LAYER table and their column sets through
 * the ColumnMetaDataBase properties. A shared instance is created on the first read of Instance,
 * and each column array is built on its first read and then cached, so every later read returns
 * that same array object. NullableKeyColumnNames is not overridden and stays empty.
 */
namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Helper class used by ItemDefCacheFactoryDefault single TYPE table query implementation.
	/// </summary>
	public class TypeColumnMetaData : ColumnMetaDataBase
	{
		private static TypeColumnMetaData _instance;

		public TypeColumnMetaData()
		{
		}

		public static TypeColumnMetaData Instance
		{
			get
			{
				// Created on first use; the public constructor still allows separate instances,
				// each with its own cached arrays.
				if (_instance == null)
				{
					_instance = new TypeColumnMetaData();
				}
				return _instance;
			}
		}

		
		#region Implementation of MetaDataBase
		public override string ResolvedTableName
		{
			get
			{
				return "TYPE";
			}
		}

		public override string LayerTableName
		{
			get
			{
				return "TYPE_LAYER";
			}
		}

		private string[] _allColumnNames;
		public override string[] AllColumnNames
		{
			get
			{
				// Callers receive the cached array itself, so changing one of its elements changes
				// what every later caller sees.
				if (_allColumnNames == null)
				{
					_allColumnNames = new string[] 
					{
						"TYPE",
						"TYPE_CLASS",
						"LABEL_ID",
						"CHANGE_INTERVAL",
						"LAST_UPDT_USER",
						"LAST_UPDT_DATE",
						"VERSION",
						"DB_ID",
						"ROW_ID", 
						"STATUS",
						"REV_GRP_ID",
						"LAYER_NAME",
                        "HIDDEN",
                        "BASE_TYPE",
                        "CODE_LIST_TYPE",
                        "IS_QUICK_LINK",
                        "PROP_TBL_NAME"
                     };
				}
				return _allColumnNames;
			}
		}

		private string[] _comparisonColumnNames;
		/// <summary>
		/// Holds AllColumnNames minus LAST_UPDT_USER, LAST_UPDT_DATE, VERSION, DB_ID, ROW_ID,
		/// STATUS and REV_GRP_ID, which leaves 10 of the 17 columns.
		/// </summary>
		public override string[] ComparisonColumnNames
		{
			get
			{
				if (_comparisonColumnNames == null)
				{
					_comparisonColumnNames = new string[] 
					{
						"TYPE",
						"TYPE_CLASS",
						"LABEL_ID",
						"CHANGE_INTERVAL",
						"LAYER_NAME",
                        "HIDDEN",
                        "BASE_TYPE",
                        "CODE_LIST_TYPE",
                        "IS_QUICK_LINK",
                        "PROP_TBL_NAME"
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
					// A TYPE row is identified by the TYPE column alone.
					_keyColumnNames = new string[] { "TYPE" };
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
					// The layer key is the base key plus LAYER_NAME.
					_layerKeyColumnNames = new string[] { "TYPE", "LAYER_NAME" };
				}
				return _layerKeyColumnNames;
			}
		}
		#endregion

	}
}
