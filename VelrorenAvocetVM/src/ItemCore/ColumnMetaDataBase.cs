/*
 * Describes one database table for definition queries: its resolved and layer table names and its
 * full, comparison, key and layer key column name sets, each supplied by a subclass.
 */
using System.Diagnostics.CodeAnalysis;

namespace Velroren.AvocetVM.ItemCore
{
	/// <summary>
	/// Helper class used by ItemTypeDefCache and ItemDefCacheFactoryDefault.
	/// </summary>
	public abstract class ColumnMetaDataBase
	{
		public abstract string ResolvedTableName
		{
			get;
		}

		public abstract string LayerTableName
		{
			get;
		}

		public abstract string[] AllColumnNames
		{
			get;
		}

		public abstract string[] ComparisonColumnNames
		{
			get;
		}

		public abstract string[] KeyColumnNames
		{
			get;
		}

		public abstract string[] LayerKeyColumnNames
		{
			get;
		}

		public virtual string[] NullableKeyColumnNames
		{
			get { return _nullableKeyColumnNames; }
		}
		/// <summary>
		/// Stays empty unless a subclass overrides NullableKeyColumnNames.
		/// </summary>
		private string[] _nullableKeyColumnNames = new string[0];	
	}
}
