/*
 * Builds and reads the return of a parent/child form by position, not by name. CreateReturn writes
 * eleven pairs at the fixed indexes declared below. Each getter reads the value at its own index
 * and checks it against Count, returning null, or an empty collection for scripts and tag maps,
 * when the list is shorter. The keys are never consulted when reading, so a list must keep
 * CreateReturn's order. This class stands alone and does not derive from
 * BaseInputFormReturnInterpreter.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
	public class ParentChildFormReturnInterpreter
	{
		/// <summary>
		/// Eleven slots match indexes 0 to 10. CreateReturn sizes its list from this constant, not
		/// from the virtual Length.
		/// </summary>
		protected const int _length = 11;
		public virtual int Length
		{
			get
			{
				return _length;
			}
		}

		/// <summary>
		/// Each constant is shared by CreateReturn and its getter, so changing one value moves both
		/// the write and the read.
		/// </summary>
		private const int _parentIdx = 0;
		private const int _childIdx = 1;
		private const int _itemIdx = 2;
		private const int _validationLogDataIdx = 3;
		private const int _validationConfigIdx = 4;
		private const int _itemSecurityConfigIdx = 5;
		private const int _scriptsIdx = 6;
		private const int _listenerIdx = 7;
		private const int _tagMapColumnsIdx = 8;
		private const int _tagMapColorsIdx = 9;
		private const int _tagMapTagNameIdx = 10;

		/// <summary>
		/// The list must not be null, because Count is read without a check. An empty list returns
		/// null here.
		/// </summary>
		public object GetParentTransactionData(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_parentIdx < entries.Count)
			{
				ret = entries[_parentIdx].Value;
			}

			return ret;
		}

		/// <summary>
		/// Reading a list with only one entry returns null here, since index 1 is not less than a
		/// Count of 1.
		/// </summary>
		public object GetChildTransactionData(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_childIdx < entries.Count)
			{
				ret = entries[_childIdx].Value;
			}

			return ret;
		}

		/// <summary>
		/// Returns null when the list is too short or when the value at index 2 is not an Item.
		/// </summary>
		public Item GetItem(List<Utilities.NameValuePair> entries)
		{
			Item ret = null;

			if (_itemIdx < entries.Count)
			{
				ret = entries[_itemIdx].Value as Item;
			}

			return ret;
		}

		/// <summary>
		/// Returns the value at index 3 without a type check, or null when the list is shorter than
		/// four entries.
		/// </summary>
		public object GetValidationLogData(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_validationLogDataIdx < entries.Count)
			{
				ret = entries[_validationLogDataIdx].Value;
			}

			return ret;
		}

		public object GetValidationConfig(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_validationConfigIdx < entries.Count)
			{
				ret = entries[_validationConfigIdx].Value;
			}

			return ret;
		}

		public object GetItemSecurityConfig(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_itemSecurityConfigIdx < entries.Count)
			{
				ret = entries[_itemSecurityConfigIdx].Value;
			}

			return ret;
		}

		/// <summary>
		/// The listener is stored and returned as an untyped object at index 7.
		/// </summary>
		public object GetListener(List<Utilities.NameValuePair> entries)
		{
			Object ret = null;

			if (_listenerIdx < entries.Count)
			{
				ret = entries[_listenerIdx].Value;
			}

			return ret;
		}

		/// <summary>
		/// Both a short list and a value that is not a list of pairs end up in the single null
		/// check, which returns an empty list.
		/// </summary>
		public List<Utilities.NameValuePair> GetScripts(List<Utilities.NameValuePair> entries)
		{
			List<Utilities.NameValuePair> ret = null;

			if (_scriptsIdx < entries.Count)
			{
				ret = entries[_scriptsIdx].Value as List<Utilities.NameValuePair>;
			}

			if (ret == null)
			{
				ret = new List<Utilities.NameValuePair>();
			}

			return ret;
		}

		/// <summary>
		/// Two fallbacks, a short list or a value of another type, both leave ret null, and the
		/// final check turns that into an empty dictionary.
		/// </summary>
		public Dictionary<string, string> GetTagMapColumns(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, string> ret = null;

			if (_tagMapColumnsIdx < entries.Count)
			{
				List<Utilities.NameValuePair> pairs = entries[_tagMapColumnsIdx].Value as List<Utilities.NameValuePair>;

				if (pairs != null)
				{
					ret = pairs.ToDictionary<string>(true);
				}
			}

			if (ret == null)
			{
				ret = new Dictionary<string, string>();
			}

			return ret;
		}

		/// <summary>
		/// Same two-step fallback as GetTagMapColumns, converting the values to byte arrays.
		/// </summary>
		public Dictionary<string, byte[]> GetTagMapColors(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, byte[]> ret = null;

			if (_tagMapColorsIdx < entries.Count)
			{
				List<Utilities.NameValuePair> pairs = entries[_tagMapColorsIdx].Value as List<Utilities.NameValuePair>;

				if (pairs != null)
				{
					ret = pairs.ToDictionary<byte[]>(true);
				}
			}

			if (ret == null)
			{
				ret = new Dictionary<string, byte[]>();
			}

			return ret;
		}

		/// <summary>
		/// Same fallback again, reading index 10.
		/// </summary>
		public Dictionary<string, string> GetTagMapTagNames(List<Utilities.NameValuePair> entries)
		{
			Dictionary<string, string> ret = null;

			if (_tagMapTagNameIdx < entries.Count)
			{
				List<Utilities.NameValuePair> pairs = entries[_tagMapTagNameIdx].Value as List<Utilities.NameValuePair>;

				if (pairs != null)
				{
					ret = pairs.ToDictionary<string>(true);
				}
			}

			if (ret == null)
			{
				ret = new Dictionary<string, string>();
			}

			return ret;
		}

		/// <summary>
		/// The keys are literal strings. The getters above ignore them and read by index only. As
		/// in the other interpreters, the indexed assignments need a list that already holds
		/// _length elements.
		/// </summary>
		public List<Utilities.NameValuePair> CreateReturn(object parentData, object childData, Item item, object validationLogData, object validationConfig, object itemSecurityConfig, List<Utilities.NameValuePair> scripts, object parentChildListener, List<Utilities.NameValuePair> tagMapColumns, List<Utilities.NameValuePair> tagMapColors, List<Utilities.NameValuePair> tagMapTagNames)
		{
			List<NameValuePair> ret = CollectionUtils.CreateList<NameValuePair>(_length);

			ret[_parentIdx] = new NameValuePair("parent", parentData);
			ret[_childIdx] = new NameValuePair("child", childData);
			ret[_itemIdx] = new NameValuePair("item", item);
			ret[_validationLogDataIdx] = new NameValuePair("validationLog", validationLogData);
			ret[_validationConfigIdx] = new NameValuePair("validationConfig", validationConfig);
			ret[_itemSecurityConfigIdx] = new NameValuePair("itemSecurityConfigs", itemSecurityConfig);
			ret[_scriptsIdx] = new NameValuePair("scripts", scripts);
			ret[_listenerIdx] = new NameValuePair("parentChildListener", parentChildListener);
			ret[_tagMapColumnsIdx] = new NameValuePair("tagMapColumns", tagMapColumns);
			ret[_tagMapColorsIdx] = new NameValuePair("tagMapColors", tagMapColors);
			ret[_tagMapTagNameIdx] = new NameValuePair("tagMapTagName", tagMapTagNames);

			return ret;
		}
	}
}
