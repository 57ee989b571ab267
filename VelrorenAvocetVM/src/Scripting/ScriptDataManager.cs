/*
 * Converts and reads a four-slot list of name-value pairs that carries screen scripts and
 * validation scripts. Slots 0 and 2 hold tables, and slots 1 and 3 hold nested name-value lists.
 * FromWireToData turns the table slots into DataTables after receipt, and FromDataToWire turns
 * them into wire data sets before sending. The getters then read one slot each. Every method
 * ignores a list that is null or whose count is anything but four.
 */
using System.Data;
using System.Collections.Generic;

using Velroren.AvocetVM.Utilities;
using System.Linq;



namespace Velroren.AvocetVM.Scripting
{
	public static class ScriptDataManager
	{
		
		/// <summary>
		/// Slot positions within the four-element list, with table slots and blob slots
		/// alternating.
		/// </summary>
		const int _scriptDatatable = 0;
		const int _scriptBlob = 1;
		const int _valScriptDatatable = 2;
		const int _valScriptBlob = 3;

		#region public

		/// <summary>
		/// Rewrites the table slots in place and returns the same list instance, so the caller's
		/// list changes too; blob slots and null table slots are left as received.
		/// </summary>
		public static List<NameValuePair> FromWireToData(List<NameValuePair> dataFromServer)
		{
			// Needed to convert received datatables from server to client (script and validationscript)
			if (dataFromServer != null && dataFromServer.Count == 4)
			{
				if (dataFromServer[_scriptDatatable].Value != null)
				{
					dataFromServer[_scriptDatatable].Value = DataSetUtils.LoadDataTableFromResults(dataFromServer[_scriptDatatable].Value);
				}
				if (dataFromServer[_valScriptDatatable].Value != null)
				{
					dataFromServer[_valScriptDatatable].Value = DataSetUtils.LoadDataTableFromResults(dataFromServer[_valScriptDatatable].Value);
				}
			}
			return dataFromServer;
		}

		public static List<NameValuePair> FromDataToWire(List<NameValuePair> dataFromClient)
		{
			// Needed to convert datatables to be sent to server (script and validationscript)
			if (dataFromClient != null && dataFromClient.Count == 4)
			{
				if (dataFromClient[_scriptDatatable].Value != null)
				{
					// The as cast yields null when the slot holds something other than a
					// DataTable, and that null is what GetWireDataSet receives.
					dataFromClient[_scriptDatatable].Value = DataSetUtils.GetWireDataSet(dataFromClient[_scriptDatatable].Value as DataTable);
				}
				if (dataFromClient[_valScriptDatatable].Value != null)
				{
					dataFromClient[_valScriptDatatable].Value = DataSetUtils.GetWireDataSet(dataFromClient[_valScriptDatatable].Value as DataTable);
				}
			}

			return dataFromClient;
		}

		public static DataTable GetScreenScriptTable(List<NameValuePair> rawData)
		{
			DataTable result = null;
			if (rawData != null && rawData.Count == 4 && rawData[_scriptDatatable].Value != null)
			{
				// Returns null rather than throwing when the slot holds a value that is not a
				// DataTable.
				result = rawData[_scriptDatatable].Value as DataTable;
			}
			return result;
		}

		public static DataTable GetScreenValidationScriptTable(List<NameValuePair> rawData)
		{
			DataTable result = null;
			// We need to read the values with screen validation as a datatable
			if (rawData != null && rawData.Count == 4 && rawData[_valScriptDatatable].Value != null)
			{
				result = rawData[_valScriptDatatable].Value as DataTable;
			}
			return result;
		}

		public static Dictionary<string, string> GetScreenScripts(List<NameValuePair> rawData)
		{
			Dictionary<string, string> result = null;
			if (rawData != null && rawData.Count == 4)
			{
				// A blob slot that is not a List<NameValuePair> leaves the result null.
				if (rawData[_scriptBlob].Value as List<NameValuePair> != null)
					result = (rawData[_scriptBlob].Value as List<NameValuePair>).ToDictionary<string>(true);
			}
			return result;
		}
		public static Dictionary<string, string> GetScreenValidationScripts(List<NameValuePair> rawData)
		{
			Dictionary<string, string> result = null;
			if (rawData != null && rawData.Count == 4)
			{
				if (rawData[_valScriptBlob].Value as List<NameValuePair> != null)
					result = (rawData[_valScriptBlob].Value as List<NameValuePair>).ToDictionary<string>(true);
			}
			return result;
		}
		#endregion

	}
}
