/*
 * Builds and reads the return of a form that handles several items at once.
 * MultiInputFormBLReturnNames adds the items, item security config and join def names to the base
 * set of names. MultiInputFormReturnInterpreter.CreateReturn writes ten named pairs at fixed
 * positions. Its getters, including the ones it inherits, find those pairs again by key, so
 * reading does not depend on their positions. MultiInputFormReturn turns either such a list or the
 * separate values into typed properties, and converts the three tag-map lists into dictionaries.
 */
using System;
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
	public class MultiInputFormBLReturnNames : BaseInputFormBLReturnNames
	{
		/// <summary>
		/// Because the constructor is private, the only instances of this type are the three static
		/// fields below.
		/// </summary>
		private MultiInputFormBLReturnNames(string name)
			: base(name)
		{
		}

		/// <summary>
		/// Key for the List&lt;Item&gt; entry that GetItems reads and CreateReturn writes.
		/// </summary>
		public static readonly MultiInputFormBLReturnNames ITEMS = new MultiInputFormBLReturnNames("items");
		public static readonly MultiInputFormBLReturnNames ITEMSECURITYCONFIGS = new MultiInputFormBLReturnNames("itemSecurityConfigs");
		public static readonly MultiInputFormBLReturnNames JOINDEFS = new MultiInputFormBLReturnNames("joinDefs");
	}

	public class MultiInputFormReturnInterpreter : BaseInputFormReturnInterpreter, IReturnInterpreter
	{
		/// <summary>
		/// These positions are used only by CreateReturn, because the getters look entries up by
		/// key. Each index must stay distinct and below Length.
		/// </summary>
		private const int _transactionDataIdx = 0;
		private const int _itemsIdx = 1;
		private const int _validationDataIdx = 2;
		private const int _joinDefsIdx = 3;
		private const int _validationConfigDataIdx = 4;
		private const int _itemSecurityConfigsIdx = 5;
		private const int _tagMapColumnsIdx = 6;
		private const int _scriptsIdx = 7;
		private const int _tagMapColorsIdx = 8;
		private const int _tagMapTagNameIdx = 9;

		/// <summary>
		/// 0 from the base plus 10 gives one slot for each index from 0 to 9. Adding an entry needs
		/// both a new index constant and a larger count here.
		/// </summary>
		public override int Length
		{
			get { return base.Length + 10; }
		}

		/// <summary>
		/// Returns an empty list rather than null when the entry is missing or is not a
		/// List&lt;Item&gt;.
		/// </summary>
		public List<ItemCore.Item> GetItems(List<Utilities.NameValuePair> entries)
		{
			Object retVal= NamedTransactionReturnInterpreter.GetNamedEntry(entries, MultiInputFormBLReturnNames.ITEMS.Name);
			List<ItemCore.Item> ret = null;

			ret = retVal as List<ItemCore.Item>;

			ret = ret ?? new List<ItemCore.Item>();

			return ret;
		}

		/// <summary>
		/// The null-coalescing operator turns a missing or wrongly typed entry into a zero-length
		/// array.
		/// </summary>
		public TransactionJoinDefBase[] GetJoinDefs(List<Utilities.NameValuePair> entries)
		{
			return (NamedTransactionReturnInterpreter.GetNamedEntry(entries, MultiInputFormBLReturnNames.JOINDEFS.Name) as TransactionJoinDefBase[]) ?? new TransactionJoinDefBase[0];
		}

		/// <summary>
		/// Falls back to an empty list of pairs in the same way that GetJoinDefs falls back to an
		/// empty array.
		/// </summary>
		public List<Utilities.NameValuePair> GetItemSecurityConfigs(List<Utilities.NameValuePair> entries)
		{
			return (NamedTransactionReturnInterpreter.GetNamedEntry(entries, MultiInputFormBLReturnNames.ITEMSECURITYCONFIGS.Name) as List<Utilities.NameValuePair>) ?? new List<Utilities.NameValuePair>();
		}

		/// <summary>
		/// The indexed assignments below need ret to already hold at least Length elements, because
		/// setting a List&lt;T&gt; index at or past Count throws. Null arguments are stored as they
		/// are, and the getters later turn them into empty defaults where they have one.
		/// </summary>
		public List<Utilities.NameValuePair> CreateReturn(object transactionData, List<ItemCore.Item> items, object validationData, object validationConfigData, TransactionJoinDefBase[] joinDefs, List<Utilities.NameValuePair> itemSecurityConfigs, List<Utilities.NameValuePair> tagMapColumns, List<Utilities.NameValuePair> scripts, List<Utilities.NameValuePair> tagMapColors, List<Utilities.NameValuePair> tagMapTagNames)
		{
			List<NameValuePair> ret = CollectionUtils.CreateList<NameValuePair>(Length);

			ret[_transactionDataIdx] = new NameValuePair(BaseInputFormBLReturnNames.TRANSACTION.Name, transactionData);
			ret[_itemsIdx] = new NameValuePair(MultiInputFormBLReturnNames.ITEMS.Name, items);
			ret[_validationDataIdx] = new NameValuePair(BaseInputFormBLReturnNames.VALIDATIONERRORS.Name, validationData);
			ret[_joinDefsIdx] = new NameValuePair(MultiInputFormBLReturnNames.JOINDEFS.Name, joinDefs);
			ret[_validationConfigDataIdx] = new NameValuePair(BaseInputFormBLReturnNames.VALIDATIONCONFIG.Name, validationConfigData);
			ret[_itemSecurityConfigsIdx] = new NameValuePair(MultiInputFormBLReturnNames.ITEMSECURITYCONFIGS.Name, itemSecurityConfigs);
			ret[_tagMapColumnsIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPCOLUMNS.Name, tagMapColumns);
			ret[_scriptsIdx] = new NameValuePair(BaseInputFormBLReturnNames.SCRIPTS.Name, scripts);
			ret[_tagMapColorsIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPCOLORS.Name, tagMapColors);
			ret[_tagMapTagNameIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPTAGNAMES.Name, tagMapTagNames);

			return ret;
		}
	}

	/// <summary>
	/// Typed view of a multi-input return, filled either from separate values or from a list of
	/// pairs.
	/// </summary>
	public class MultiInputFormReturn
	{
		public object TransactionData { get; set; }
		public List<ItemCore.Item> Items{get; set;}
		public object ValidationData{get; set;}
		public object ValidationConfigData { get; set; }
		public TransactionJoinDefBase[] JoinDefs{get; set;}
		public List<Utilities.NameValuePair> ItemSecurityData { get; set; }
		public Dictionary<string, string> TagMapColumns { get; set; }
		public List<Utilities.NameValuePair> Scripts { get; set; }
		public Dictionary<string, byte[]> TagMapColors { get; set; }
		public Dictionary<string, string> TagMapTagNames { get; set; }

		/// <summary>
		/// Null tag-map lists are replaced with empty lists before they are converted, so the three
		/// dictionary properties are never null after this constructor. The other arguments are
		/// stored as given and may be null.
		/// </summary>
		public MultiInputFormReturn(
			object transactionData,
			List<ItemCore.Item> items,
			object validationData,
			object validationConfigData,
			TransactionJoinDefBase[] joinDefs,
			List<Utilities.NameValuePair> itemSecurityData,
			List<Utilities.NameValuePair> tagMapColumns,
			List<Utilities.NameValuePair> scripts,
			List<Utilities.NameValuePair> tagMapColors,
			List<Utilities.NameValuePair> tagMapTagNames
			)
		{
			TransactionData = transactionData;
			Items = items;
			ValidationData = validationData;
			ValidationConfigData = validationConfigData;
			JoinDefs = joinDefs;
			ItemSecurityData = itemSecurityData;
			TagMapColumns = (tagMapColumns??new List<NameValuePair>()).ToDictionary<string>(true);
			Scripts = scripts;
			TagMapColors = (tagMapColors??new List<NameValuePair>()).ToDictionary<byte[]>(true);
			TagMapTagNames = (tagMapTagNames ?? new List<NameValuePair>()).ToDictionary<string>(true);
		}

		/// <summary>
		/// Reads the list through a new interpreter, so every collection property gets an empty
		/// default when its entry is missing. TransactionData, ValidationData and
		/// ValidationConfigData can still be null.
		/// </summary>
		public MultiInputFormReturn(List<Utilities.NameValuePair> returnPairs)
		{
			MultiInputFormReturnInterpreter mifri = new MultiInputFormReturnInterpreter();

			TransactionData = mifri.GetTransactionData(returnPairs);
			Items = mifri.GetItems(returnPairs);
			ValidationData = mifri.GetValidationData(returnPairs);
			ValidationConfigData = mifri.GetValidationConfig(returnPairs);
			JoinDefs = mifri.GetJoinDefs(returnPairs);
			ItemSecurityData = mifri.GetItemSecurityConfigs(returnPairs);
			TagMapColumns = mifri.GetTagMapColumns(returnPairs);
			Scripts = mifri.GetScripts(returnPairs);
			TagMapColors = mifri.GetTagMapColors(returnPairs);
			TagMapTagNames = mifri.GetTagMapTagNames(returnPairs);
		}
	}
}
