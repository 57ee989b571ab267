/*
 * Helpers for transaction forms. They read an auto-create-record config from navigation parameters
 * and pick the item type of the first selection. They also build mandatory, security and
 * date-bound validators from control maps, and flag rows whose start is on or after their end or
 * whose start falls inside the previous row's range. Row checks come as list forms that scan a
 * DataTable and as single-row forms, and both go through shared private core methods. That keeps
 * the messages, ordinals and current-row filtering the same for either route.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Velroren.AvocetVM.Client.Resources;
using Velroren.AvocetVM.Client.Screens;
using Velroren.AvocetVM.Config.VmConfig;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Screens;
using Velroren.AvocetVM.UI;
using Velroren.AvocetVM.Utilities;
using Velroren.AvocetVM.Validation;

namespace Velroren.AvocetVM.Client.Utilities
{
	public static class TransactionFormUtils
	{
		#region Methods (10) 

		/// <summary>
		/// Returns null when the params, their ConfigXml, or the "AutoCreateRecordConfig" argument
		/// is missing. It also returns null when deserialization throws, because the exception is
		/// swallowed, so malformed XML looks the same to callers as no config.
		/// </summary>
		public static AutoCreateRecordConfig GetAutoCreateRecordConfig(NavigationParams navigationParams)
		{
			AutoCreateRecordConfig autoCreateRecordConfig = null;
			string configXmlString;
			if (navigationParams != null && navigationParams.ConfigXml != null &&
			    navigationParams.TryGetConfigArgValue("AutoCreateRecordConfig", out configXmlString))
			{
				try
				{
					autoCreateRecordConfig = XUtils.Deserialize<AutoCreateRecordConfig>(configXmlString);
				}
				catch (Exception)
				{
					autoCreateRecordConfig = null;
				}
			}
			return autoCreateRecordConfig;
		}

		/// <summary>
		/// Returns the ItemType of whichever selection the enumerator yields first; null for a null
		/// or empty collection.
		/// </summary>
		public static string GetFirstSelectionItemType(ICollection<ItemSelection> selections)
		{
			string firstItemType = null;
			if (selections != null && selections.Count > 0)
			{
				foreach (ItemSelection sel in selections)
				{
					firstItemType = sel.ItemType;
					break;
				}
			}
			return firstItemType;
		}

		/// <summary>
		/// Using the given arguments, this method forms a list of system validators for Mandatory.
		/// </summary>
		/// <param name="host">The host.</param>
		/// <param name="itemId">The item id.</param>
		/// <param name="itemTypeName">Name of the item type.</param>
		/// <param name="transactionTypeName">Name of the transaction type.</param>
		/// <param name="controlMapManager">The control map manager.</param>
		/// <param name="mandatoryExcludeColumns">The mandatory exclude columns.</param>
		/// <param name="start">The start.</param>
		/// <param name="end">The end.</param>
		/// <returns></returns>
		public static List<IValidation> GetMandatoryValidations(IValidationHost host, string itemId, string itemTypeName, string transactionTypeName, ControlMapManager controlMapManager, List<string> mandatoryExcludeColumns, DateTime? start = null, DateTime? end = null)
		{
			var mandatoryValidations = new List<IValidation>();
			// controlMapManager and mandatoryExcludeColumns are dereferenced without checks, so
			// both must be non-null.
			foreach (var controlMap in controlMapManager.ControlMaps)
			{
                // The Datatype match is ordinal and case-sensitive, and exclusion is by control
                // map Id, not property name.
                if (controlMap.PropDef != null // i.e. this is not a UI-only Control (example, a control whose Id is 'DeleteRecord') 
                    && string.Equals(controlMap.PropDef.Datatype, transactionTypeName, StringComparison.Ordinal) 
                    && controlMap.IsMandatoryResolved
                    && !mandatoryExcludeColumns.Contains(controlMap.Id))
				{
					// The exists check always uses ItemDates.Start/End; the optional start/end
					// arguments only feed the date-bounded check below.
					var existsValidation = new ExistsValidation(host, itemId, itemTypeName,
						controlMap.PropDef.Datatype, controlMap.PropDef.Name, ValidationLevel.Error,
						ItemDates.Start, ItemDates.End);
					mandatoryValidations.Add(existsValidation);

					// determine the 'Security' and 'Date Bound' validations if it makes sense
					if (controlMap.PropDef.Type == "DATETIME")
					{
						// Security 
						var securityValidation = new SecurityValidation(host, itemId, itemTypeName,
							controlMap.PropDef.Datatype, controlMap.PropDef.Name, ValidationLevel.Error, ItemDates.Start,
							ItemDates.End);
						mandatoryValidations.Add(securityValidation);

						// Date Bounded
						if (start.HasValue && end.HasValue && controlMap.PropDef.Name.Equals("START_DATETIME"))
						{
							var dateBoundedValidation = new DateBoundedValidation(host, itemId, itemTypeName,
								controlMap.PropDef.Datatype, controlMap.PropDef.Name, ValidationLevel.Error, start.Value,
								end.Value);
							mandatoryValidations.Add(dateBoundedValidation);
						}
					}
				}
			}
			return mandatoryValidations;
		}

		public static List<RowErrorDescriptor> GetOverlappingDateDescriptors(DataTable table, int startOrdinal, int endOrdinal)
		{
			var overlappingDateDescriptors = new List<RowErrorDescriptor>();
			if (table != null)
			{
				// The view sorts current and added rows by start then end, so each row is compared
				// only with its sorted predecessor. For rows A 1–5, B 3–8 and C 9–10, B is tested
				// against A and C against B. B is flagged if DateBound.Contains places 3 within
				// 1–5, and C's 9 is tested only against 3–8.
				DataView dataView = new DataView(table, string.Empty, string.Format("{0}, {1}", table.Columns[startOrdinal].ColumnName, table.Columns[endOrdinal].ColumnName),
					 DataViewRowState.Added | DataViewRowState.CurrentRows);
				DataRowView previousRow = null;
				foreach (DataRowView currentRow in dataView)
				{
					if (previousRow != null)
					{
						var rowDesc = _GetOverlappingDateDescriptorCore(previousRow.Row, currentRow.Row, startOrdinal, endOrdinal);
						if (rowDesc != null)
						{
							overlappingDateDescriptors.Add(rowDesc);
						}
					}
					// Advanced after the comparison so the next iteration pairs the current row
					// with its successor.
					previousRow = currentRow;
				}
			}
			return overlappingDateDescriptors;
		}

		public static List<RowErrorDescriptor> GetStartDateEndDateDescriptors(DataTable table, int startOrdinal, int endOrdinal)
		{
			var startDateEndDateDescriptors = new List<RowErrorDescriptor>();
			if (table != null)
			{
				// Rows are enumerated from the table as-is, so unsorted and non-current rows reach
				// the core, which filters non-current ones out.
				foreach (DataRow row in table.Rows)
				{
					var rowDesc = _GetStartDateEndDateDescriptorCore(row, startOrdinal, endOrdinal);
					if (rowDesc != null)
					{
						startDateEndDateDescriptors.Add(rowDesc);
					}
				}
			}
			return startDateEndDateDescriptors;
		}

		public static RowErrorDescriptor GetStartDateEndDateDescriptor(DataRow row, int startOrdinal, int endOrdinal)
		{
			return _GetStartDateEndDateDescriptorCore(row, startOrdinal, endOrdinal); 
		}


		/// <summary>
		/// Null for a null or non-current row. If either date is null, the lifted &gt;= comparison
		/// is false, so there is no error. Equal dates, such as both on the 5th, do produce an
		/// error, attached to the end column.
		/// </summary>
		private static RowErrorDescriptor _GetStartDateEndDateDescriptorCore(DataRow row, int startOrdinal, int endOrdinal)
		{
			RowErrorDescriptor rowErrDesc = null;
			if (row != null && row.IsCurrent())
			{
				DateTime? rowStartDate = row.GetNullableDateTime(startOrdinal);
				DateTime? rowEndDate = row.GetNullableDateTime(endOrdinal);
				if (rowStartDate >= rowEndDate)
				{
					string message = ResMgr.GetStringFormat("Screen.Generic.StartDateAfterEndDate",
						"The Start Date {0} is on or after the End Date {1}.", rowStartDate, rowEndDate);
					rowErrDesc = new RowErrorDescriptor(row, endOrdinal, ValidationLevel.Error, message);
				}
			}
			return rowErrDesc;
		}

		// This is needed because the transactionform needs to iterate a list 
		// that contains a snapshot of which row comes before, so all these 
		// test methods need exposed directly

		public static RowErrorDescriptor GetOverlappingDateDescriptor(DataRow row, DataRow nextRow, int startOrdinal, int endOrdinal)
		{
			return _GetOverlappingDateDescriptorCore(row, nextRow, startOrdinal, endOrdinal);
		}


		/// <summary>
		/// Both rows must be non-null and current. The error is attached to nextRow at the start
		/// column, since it is the later row's start that falls within the earlier row's range.
		/// </summary>
		private static RowErrorDescriptor _GetOverlappingDateDescriptorCore(DataRow row, DataRow nextRow, int startOrdinal, int endOrdinal)
		{
			RowErrorDescriptor rowErrDesc = null;
			if (nextRow != null && nextRow.IsCurrent() && row != null && row.IsCurrent())
			{
				DateTime? nextRowStartDate = nextRow.GetNullableDateTime(startOrdinal);
				DateTime? startDate = row.GetNullableDateTime(startOrdinal);
				DateTime? endDate = row.GetNullableDateTime(endOrdinal);
				if (DateBound.Contains(nextRowStartDate, startDate, endDate))
				{
					string message = ResMgr.GetStringFormat("Screen.Generic.OverlapDateValidation",
						"This record overlaps with another record.  Please change the start time, or delete the record.", nextRowStartDate);
					rowErrDesc = new RowErrorDescriptor(nextRow, startOrdinal, ValidationLevel.Error, message);
				}
			}
			return rowErrDesc;
		}

		/// <summary>
		/// A new VmConfigParser supplies CurrentFormatVersion on every call, and overrides are
		/// appended into the caller's xao.
		/// </summary>
		public static void PopulateDefaultScreenConfigXmlAttributeOverride(System.Xml.Serialization.XmlAttributeOverrides xao, bool isSerializing)
		{
			var vmConfigParser = new VmConfigParser();
			EmbeddedContainerDef.AppendXmlAttributeOverrides(xao, vmConfigParser.CurrentFormatVersion, isSerializing);
		}
		#endregion Methods 
	}
}
