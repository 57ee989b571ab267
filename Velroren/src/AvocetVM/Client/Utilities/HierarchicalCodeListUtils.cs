using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.UI;
using System.Diagnostics;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Client.Utilities
{
	/// <summary>
	/// Helper class that deals with populating and loading dependent hierarchical coded lists.
	/// </summary>
	public class HierarchicalCodeListUtils
	{
		/// <summary>
		/// Adds the hierarchical code list columns.
		/// </summary>
		/// <param name="controlMapManager">The control map manager.</param>
		/// <param name="transactionTable">The transaction table.</param>
		public static void AddHierarchicalCodeListColumns(ControlMapManager controlMapManager, DataTable transactionTable)
		{
			// Only hierarchical maps whose property name differs from their unprefixed id get a
			// generated column. Maps that share a resolved code list are grouped to form one
			// parent-child chain.
			IEnumerable<IGrouping<string, ControlMap>> grouped = controlMapManager.ControlMaps
				.Where(m => m.IsHierarchical && m.PropDef.ExtendedName != _GetIdWithoutPrefix(m))
				.GroupBy(m => m.CodeListResolved);
			foreach (IGrouping<string, ControlMap> group in grouped)
			{
				// Set only when a column is actually created in this pass, so a second call on the
				// same table does not repopulate existing columns.
				bool addedControlMap = false;
				foreach (ControlMap map in group)
				{
					if (!transactionTable.Columns.Contains(map.Id))
					{
						DataColumn hierarchicalColumn = transactionTable.Columns.Add(map.Id, typeof(string));
						string storageColumnName = _GetStorageColumnName(map);
						if (!string.IsNullOrEmpty(storageColumnName) && transactionTable.Columns.Contains(storageColumnName))
						{
							// Set hierarchical column extended properties from the storage column definition
							DataSetUtils.CopyExtendedProperties(transactionTable.Columns[storageColumnName], hierarchicalColumn);
							if (hierarchicalColumn.ExtendedProperties.ContainsKey("OriginalColumnName"))
							{
								// Original column name indicates that the column name maps back to a storage column name unlike
								// this hierarchical column. The original column name ext. prop from the storage column has to be
								// removed in this hierarchical case, especially to avoid issues at load time.
								hierarchicalColumn.ExtendedProperties.Remove("OriginalColumnName");
							}
						}
						addedControlMap = true;
					}
				}

				// Populate the created columns
				int hierarchyLevels = group.Count();
				// A single-level group has no parent codes to derive, so population runs only for
				// chains of two or more levels.
				if (hierarchyLevels > 1 && addedControlMap)
				{
					// All maps in a group are assumed to share one storage column, so the first
					// map's storage column serves as the lookup.
					string storageColumn = _GetStorageColumnName(group.First());
					// Columns are ordered by CodeListIndex, so position 0 receives the top-level
					// code of each row's hierarchy.
					_PopulateCreatedCodeColumns(transactionTable, group.Key, storageColumn, group.OrderBy(m => m.CodeListIndex).Select(m => m.Id), hierarchyLevels);
				}
			}
		}

		/// <summary>
		/// Gets the name of the storage column.
		/// </summary>
		/// <param name="map">The map.</param>
		/// <returns>storage column name</returns>
		[DebuggerStepThrough]
		private static string _GetStorageColumnName(ControlMap map)
		{
			// The storage column name is the map prefix followed by the property's extended name;
			// for example, prefix "X_" with name "Code" gives "X_Code".
			return map.Prefix + map.PropDef.ExtendedName;
		}

		/// <summary>
		/// Per the app, populate the given new columns in the transaction table, using the given storage column as the lookup column.
		/// </summary>
		/// <param name="transactionTable">The transaction table.</param>
		/// <param name="codeListType">Type of the code list.</param>
		/// <param name="storageColumn">The storage column.</param>
		/// <param name="newColumnNames">The new column names.</param>
		/// <param name="hierarchyLevels">The hierarchy levels.</param>
		private static void _PopulateCreatedCodeColumns(DataTable transactionTable, string codeListType, string storageColumn, IEnumerable<string> newColumnNames, int hierarchyLevels)
		{
			DataTable codeTable = CodeListCache.GetCodeList(codeListType);
			if (codeTable != null && hierarchyLevels > 0)
			{
				// This indexer throws if the storage column is not in the table. The caller only
				// checks for its presence when copying properties, not before populating.
				int sourceColumnOrdinal = transactionTable.Columns[storageColumn].Ordinal;
				// The array is sized by hierarchyLevels, which must not be less than the number of
				// names enumerated, or the loop below overruns.
				int[] newColumnOrdinals = new int[hierarchyLevels];
				int index = 0;
				foreach (string newColumn in newColumnNames)
				{
					DataColumn dataColumn = transactionTable.Columns[newColumn];
					newColumnOrdinals[index++] = dataColumn.Ordinal;
				}

				Dictionary<string, List<string>> codeHierarchy = CodeListCache.GetHierarchicalCodeLookup(CodeListCache.GetParentCodeLookup(codeTable));

				foreach (DataRow row in transactionTable.Rows)
				{
					if (!row.IsNull(sourceColumnOrdinal))
					{
						// A value that is not a string becomes null here, and ContainsKey then
						// throws on a null key.
						string code = row[sourceColumnOrdinal] as string;
						List<string> hierarchy = null;
						if (codeHierarchy.ContainsKey(code))
						{
							hierarchy = codeHierarchy[code];
						}

						if (hierarchy != null)
						{
							int hierarchyItemsToSet = hierarchy.Count;
							// The code's hierarchy may be deeper than the columns available; in
							// that case only the first hierarchyLevels entries are written, e.g. 3
							// entries into 2 columns sets 2.
							if (hierarchyItemsToSet > hierarchyLevels)
							{
								hierarchyItemsToSet = hierarchyLevels; // try to set whatever we can at the moment
							}

							for (int level = 0; level < hierarchyItemsToSet; level++)
							{
								row[newColumnOrdinals[level]] = hierarchy[level];
								// Each row is accepted after every write, so the filled-in values
								// do not mark it as modified.
								row.AcceptChanges(); // forms does not provide proper validation if dirty rows exist
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets the filtered code list based on parent code and map (models hierarchical tag).
		/// </summary>
		/// <param name="parentCode">The parent code.</param>
		/// <param name="map">The map.</param>
		/// <returns>filtered code list for the given parameters.</returns>
		private static List<ListBoxEntry> _GetFilteredCodeList(string parentCode, ControlMap map)
		{
			if (map.CodeListResolved != null)
			{
				DataTable codeTable = CodeListCache.GetCodeList(map.CodeListResolved);
				if (codeTable != null)
				{
					bool addNullEntry = !map.PropDef.Mandatory;
					List<ListBoxEntry> codeList = CodeListCache.ToListBoxEntries(codeTable, map.CodeListRestriction, addNullEntry);
					if (codeList != null)
					{

						// Only entries whose direct parent in the code hierarchy equals parentCode are
						// kept; any null entry added above is dropped by the null check.
						Dictionary<string, List<string>> codeHierarchy = CodeListCache.GetHierarchicalCodeLookup(CodeListCache.GetParentCodeLookup(codeTable));
						codeList = codeList.Where(e => e.Value != null && _IsChildOf(codeHierarchy, e.Value.ToString(), parentCode)).ToList();
						return codeList;
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Determines whether the given code's direct parent in the hierarchy is the given parent code.
		/// </summary>
		private static bool _IsChildOf(Dictionary<string, List<string>> codeHierarchy, string code, string parentCode)
		{
			List<string> hierarchy;
			return code != null && codeHierarchy.TryGetValue(code, out hierarchy) && hierarchy != null
				&& hierarchy.Count >= 2 && hierarchy[hierarchy.Count - 2] == parentCode;
		}

		/// <summary>
		/// Gets the parent control map in hierarchical sense based on the given control map and control map manager.
		/// </summary>
		/// <param name="controlMapManager">The control map manager.</param>
		/// <param name="controlMap">The control map.</param>
		/// <returns>returns parent control map if one exists, otherwise, returns null.</returns>
		private static ControlMap _GetHierarchicalParentControlMap(ControlMapManager controlMapManager, ControlMap controlMap)
		{
			if (controlMap != null)
			{
				if (controlMap.CodeListIndex.HasValue)
				{
					int index = controlMap.CodeListIndex.Value;
					string codeList = controlMap.CodeListResolved;
					if (controlMapManager != null && !string.IsNullOrEmpty(codeList))
					{
						// The parent sits one CodeListIndex below this map within the same code
						// list. The first match wins if several maps share that index.
						return controlMapManager.ControlMaps.FirstOrDefault(e => e.CodeListIndex == index - 1 && e.CodeListResolved == codeList);
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Gets the hierarchical child control map.
		/// </summary>
		/// <param name="controlMapManager">The control map manager.</param>
		/// <param name="controlMap">The control map.</param>
		/// <returns>returns child control map if one exists, otherwise, returns null.</returns>
		private static ControlMap _GetHierarchicalChildControlMap(ControlMapManager controlMapManager, ControlMap controlMap)
		{
			if (controlMap != null)
			{
				if (controlMap.CodeListIndex.HasValue)
				{
					int index = controlMap.CodeListIndex.Value;
					string codeList = controlMap.CodeListResolved;
					if (controlMapManager != null && !string.IsNullOrEmpty(codeList))
					{
						// The child sits one CodeListIndex above this map within the same code
						// list.
						return controlMapManager.ControlMaps.FirstOrDefault(e => e.CodeListIndex == index + 1 && e.CodeListResolved == codeList);
					}					
				}
			}

			return null;
		}

		/// <summary>
		/// Sets the storage column null.
		/// </summary>
		/// <param name="row">The row.</param>
		/// <param name="childControlMap">The child control map.</param>
		private static void _SetStorageColumnNull(DataRow row, ControlMap childControlMap)
		{
			// The storage name is built from PropDef, so a map without one is skipped.
			if (childControlMap.PropDef != null)
			{
				string storageColumnName = _GetStorageColumnName(childControlMap);
				if (!string.IsNullOrEmpty(storageColumnName))
				{
					// The row must contain the storage column, or the assignment throws.
					row[storageColumnName] = DBNull.Value;
				}
			}
		}

		/// <summary>
		/// Copies the value to storage column.
		/// </summary>
		/// <param name="controlMap">The control map.</param>
		/// <param name="newValue">The new value.</param>
		/// <param name="row">The row.</param>
		private static void _CopyValueToStorageColumn(ControlMap controlMap, string newValue, DataRow row)
		{
			if (controlMap.PropDef != null)
			{
				string storageColumnName = _GetStorageColumnName(controlMap);
				if (!string.IsNullOrEmpty(storageColumnName))
				{
					row[storageColumnName] = newValue;
				}
			}
		}

		/// <summary>
		/// Gets the identifier without prefix.
		/// </summary>
		/// <param name="controlMap">The control map.</param>
		/// <returns>the identifier with the prefix removed.</returns>
		[DebuggerStepThrough]
		private static string _GetIdWithoutPrefix(ControlMap controlMap)
		{
			string id = controlMap.Id;
			// The prefix is removed only when the id actually starts with it; otherwise the id is
			// returned unchanged.
			if (!string.IsNullOrEmpty(controlMap.Prefix) && controlMap.Id.StartsWith(controlMap.Prefix))
			{
				id = controlMap.Id.Remove(0, controlMap.Prefix.Length);
			}
			return id;
		}
	}
}
