/*
 * Reads the values a form's business logic returns as a list of name/value pairs, finding each one
 * by its key through NamedTransactionReturnInterpreter.GetNamedEntry rather than by its position.
 * Getters for collection entries return an empty list or dictionary when the entry is absent or
 * holds another type, so callers get an object they can enumerate. Scalar getters return null in
 * the same cases. Derived interpreters override Length to give the number of pairs their
 * CreateReturn writes, and MaxIndex follows from it.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
	public class BaseInputFormReturnInterpreter
	{
		/// <summary>
		/// Zero here, so a derived Length such as base.Length + 10 counts only its own slots.
		/// </summary>
		protected const int _length = 0;
		public virtual int Length
		{
			get
			{
				return _length;
			}
		}

		/// <summary>
		/// Last valid position in a list of Length entries, computed from the virtual Length. For
		/// this base class, Length is 0, so MaxIndex is -1.
		/// </summary>
		public int MaxIndex
		{
			[DebuggerStepThrough]
			get
			{
				return Length - 1;
			}
		}

		/// <summary>
		/// Returns the value stored under the TRANSACTION name as an untyped object, or null when
		/// the list is null or has no such key.
		/// </summary>
		public object GetTransactionData(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TRANSACTION.Name);
		}

		public object GetValidationData(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.VALIDATIONERRORS.Name);
		}

		public object GetValidationConfig(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.VALIDATIONCONFIG.Name);
		}

		/// <summary>
		/// The entry must itself be a List&lt;NameValuePair&gt; to be converted with
		/// ToDictionary&lt;string&gt;(true). A missing entry or one of another type gives an empty
		/// dictionary, not null.
		/// </summary>
		public Dictionary<string, string> GetTagMapColumns(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, string> ret = null;

			List<Utilities.NameValuePair> pairs = NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TAGMAPCOLUMNS.Name) as List<Utilities.NameValuePair>;

			if (pairs != null)
			{
				ret = pairs.ToDictionary<string>(true);
			}
			else
			{
				ret = new Dictionary<string, string>();
			}

			return ret;
		}

		/// <summary>
		/// Same lookup and fallback as GetTagMapColumns, but the values are converted as byte
		/// arrays.
		/// </summary>
		public Dictionary<string, byte[]> GetTagMapColors(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, byte[]> ret = null;

			List<Utilities.NameValuePair> pairs = NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TAGMAPCOLORS.Name) as List<Utilities.NameValuePair>;

			if (pairs != null)
			{
				ret = pairs.ToDictionary<byte[]>(true);
			}
			else
			{
				ret = new Dictionary<string, byte[]>();
			}

			return ret;
		}

		/// <summary>
		/// Same lookup and empty-dictionary fallback as GetTagMapColumns, read from the
		/// TAGMAPTAGNAMES entry.
		/// </summary>
		public Dictionary<string, string> GetTagMapTagNames(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, string> ret = null;

			List<Utilities.NameValuePair> pairs = NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TAGMAPTAGNAMES.Name) as List<Utilities.NameValuePair>;

			if (pairs != null)
			{
				ret = pairs.ToDictionary<string>(true);
			}
			else
			{
				ret = new Dictionary<string, string>();
			}

			return ret;
		}


		/// <summary>
		/// Scripts stay a list of pairs without conversion. A missing or wrongly typed entry
		/// becomes an empty list.
		/// </summary>
		public List<Utilities.NameValuePair> GetScripts(List<Utilities.NameValuePair> entries)
		{
			List<Utilities.NameValuePair> ret = NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.SCRIPTS.Name) as List<Utilities.NameValuePair>;

			if (ret == null)
			{
				ret = new List<Utilities.NameValuePair>();
			}

			return ret;
		}

		/// <summary>
		/// Because the cast uses "as", a value of another type gives null instead of throwing.
		/// </summary>
		public UI.ItemSelection GetItemSelection(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.ITEMSELECTION.Name) as UI.ItemSelection;
		}

		/// <summary>
		/// This and the string getters below return null when the key is missing or its value is
		/// not a string.
		/// </summary>
		public string GetScreenDefId(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.SCREENDEFID.Name) as string;
		}
		
		public string GetTransactionType(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TRANSACTIONTYPE.Name) as string;
		}
		
		public string GetScreenType(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.SCREENTYPE.Name) as string;
		}
		
		public string GetTitleColumn(List<Utilities.NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, BaseInputFormBLReturnNames.TITLECOLUMN.Name) as string;
		}
		
	}
}
