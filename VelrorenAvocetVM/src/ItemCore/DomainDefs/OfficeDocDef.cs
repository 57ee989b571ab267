/*
 * Gives lazy, per-instance access to the OFFICE_DOC item definition and its eight property
 * definitions, each fetched from ItemTypeDefCache on first read and kept once non-null.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// As in the other definition classes, a null cache result is not stored, so the lookup runs
    /// again on the next read.
    /// </summary>
    public class OfficeDocDef
    {
		private ItemDef _def = null;

		public ItemDef Def { get { if (_def == null) { _def = ItemTypeDefCache.GetItemDef( "OFFICE_DOC"); } return _def; } }

		private ItemPropertyDef _blobId = null;
		private ItemPropertyDef _category = null;
		private ItemPropertyDef _description = null;
		private ItemPropertyDef _execMacro = null;
		private ItemPropertyDef _filename = null;
		private ItemPropertyDef _inpScreen = null;
		private ItemPropertyDef _macroName = null;
		private ItemPropertyDef _name = null;

		public ItemPropertyDef BlobId {
			get { if (_blobId == null)  {_blobId = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "BLOB_ID"); }return _blobId;}
		}
		public ItemPropertyDef Category {
			get { if (_category == null)  {_category = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "CATEGORY"); }return _category;}
		}
		public ItemPropertyDef Description {
			get { if (_description == null)  {_description = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "DESCRIPTION"); }return _description;}
		}
		public ItemPropertyDef ExecMacro {
			get { if (_execMacro == null)  {_execMacro = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "EXEC_MACRO"); }return _execMacro;}
		}
		public ItemPropertyDef Filename {
			get { if (_filename == null)  {_filename = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "FILENAME"); }return _filename;}
		}
		public ItemPropertyDef InpScreen {
			get { if (_inpScreen == null)  {_inpScreen = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "INP_SCREEN"); }return _inpScreen;}
		}
		public ItemPropertyDef MacroName {
			get { if (_macroName == null)  {_macroName = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "MACRO_NAME"); }return _macroName;}
		}
		/// <summary>
		/// Name uses the same NAME key as NetworkDef.Name but under OFFICE_DOC, so the two getters
		/// ask the cache for different type and key pairs.
		/// </summary>
		public ItemPropertyDef Name {
			get { if (_name == null)  {_name = ItemTypeDefCache.GetPropertyDef("OFFICE_DOC", "NAME"); }return _name;}
		}
	}
}
