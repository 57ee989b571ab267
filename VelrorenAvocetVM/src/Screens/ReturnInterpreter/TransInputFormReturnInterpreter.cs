/*
 * Builds and reads the return of a form that handles a single item. TransInputFormBLReturnNames
 * adds item, item security config and join def names to the base set.
 * TransInputFormReturnInterpreter reads these by key and inherits the shared getters for
 * transaction data, validation, scripts and the tag maps. CreateReturn writes nine named pairs at
 * fixed positions, and the getters find them by key whatever their order.
 */
using System.Collections.Generic;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.ItemCore.JoinDefs;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens.ReturnInterpreter
{
	public class TransInputFormBLReturnNames : BaseInputFormBLReturnNames
	{
		/// <summary>
		/// This constructor is public, unlike the one in MultiInputFormBLReturnNames, so other code
		/// can create names beyond the three below.
		/// </summary>
		public TransInputFormBLReturnNames(string name)
			: base(name)
		{
		}

		public static readonly TransInputFormBLReturnNames ITEM = new TransInputFormBLReturnNames("item");
		public static readonly TransInputFormBLReturnNames ITEMSECURITYCONFIG = new TransInputFormBLReturnNames("itemSecurityConfig");
		public static readonly TransInputFormBLReturnNames JOINDEF = new TransInputFormBLReturnNames("joinDef");
	}

	public class TransInputFormReturnInterpreter : BaseInputFormReturnInterpreter, ISingleReturnInterpreter, IReturnInterpreter
	{
		/// <summary>
		/// These positions are used only when writing. Each must be distinct and below Length.
		/// </summary>
		private const int _transactionDataIdx = 0;
		private const int _itemIdx = 1;
		private const int _validationDataIdx = 2;
		private const int _validationConfigIdx = 3;
		private const int _itemSecurityConfigIdx = 4;
		private const int _tagMapColumnsIdx = 5;
		private const int _scriptsIdx = 6;
		private const int _tagMapColorsIdx = 7;
		private const int _tagMapTagNameIdx = 8;

		/// <summary>
		/// 0 from the base plus 9 gives one slot for each index from 0 to 8.
		/// </summary>
		public override int Length
		{
			get { return base.Length + 9; }
		}

		/// <summary>
		/// Returns null when the "item" entry is missing or is not an Item.
		/// </summary>
		public Item GetItem(List<NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, TransInputFormBLReturnNames.ITEM.Name) as Item;
		}

		public object GetItemSecurityConfig(List<NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, TransInputFormBLReturnNames.ITEMSECURITYCONFIG.Name);
		}

		/// <summary>
		/// Returns null unless the list holds a TransactionJoinDefBase under the "joinDef" key.
		/// </summary>
		public TransactionJoinDefBase GetJoinDef(List<NameValuePair> entries)
		{
			return NamedTransactionReturnInterpreter.GetNamedEntry(entries, TransInputFormBLReturnNames.JOINDEF.Name) as TransactionJoinDefBase;
		}

		/// <summary>
		/// The list from CreateList must already hold Length elements for these indexed assignments
		/// to succeed. Arguments are stored as given, including nulls.
		/// </summary>
		public List<NameValuePair> CreateReturn(object transactionData, Item item, object validationData, object validationConfig, object itemSecurityConfig, List<NameValuePair> tagMapColumns, List<NameValuePair> scripts, List<NameValuePair> tagMapColors, List<NameValuePair> tagMapTagNames)
		{
			List<NameValuePair> ret = CollectionUtils.CreateList<NameValuePair>(Length);

			ret[_transactionDataIdx] = new NameValuePair(BaseInputFormBLReturnNames.TRANSACTION.Name, transactionData);
			ret[_itemIdx] = new NameValuePair(TransInputFormBLReturnNames.ITEM.Name, item);
			ret[_validationDataIdx] = new NameValuePair(BaseInputFormBLReturnNames.VALIDATIONERRORS.Name, validationData);
			ret[_validationConfigIdx] = new NameValuePair(BaseInputFormBLReturnNames.VALIDATIONCONFIG.Name, validationConfig);
			ret[_itemSecurityConfigIdx] = new NameValuePair(TransInputFormBLReturnNames.ITEMSECURITYCONFIG.Name, itemSecurityConfig);
			ret[_tagMapColumnsIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPCOLUMNS.Name, tagMapColumns);
			ret[_scriptsIdx] = new NameValuePair(BaseInputFormBLReturnNames.SCRIPTS.Name, scripts);
			ret[_tagMapColorsIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPCOLORS.Name, tagMapColors);
			ret[_tagMapTagNameIdx] = new NameValuePair(BaseInputFormBLReturnNames.TAGMAPTAGNAMES.Name, tagMapTagNames);

			return ret;
		}
	}
}
