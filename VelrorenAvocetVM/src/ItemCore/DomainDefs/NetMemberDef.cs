/*
 * Hands out the item definition for the NET_MEMBER type and one property definition per key of
 * that type, each fetched from ItemTypeDefCache by type and property key. Every getter follows the
 * same pattern: it checks its private backing field, calls the cache only when that field is null,
 * stores the result and returns it. The fields are instance members, so the caching lasts only as
 * long as one NetMemberDef object, and a fresh object repeats every lookup on first access. No
 * getter depends on another, so they can be read in any order.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    public class NetMemberDef
    {
		/// <summary>
		/// Holds the NET_MEMBER item definition once Def has fetched it; null means either it has
		/// not been fetched yet or the cache returned null.
		/// </summary>
		private ItemDef _def = null;

		/// <summary>
		/// If ItemTypeDefCache.GetItemDef returns null, nothing is kept, so each later read of Def
		/// calls the cache again until it yields a non-null value.
		/// </summary>
		public ItemDef Def { get { if (_def == null) { _def = ItemTypeDefCache.GetItemDef( "NET_MEMBER"); } return _def; } }

		/// <summary>
		/// One backing field per property getter below, all starting null; a field stays null until
		/// its getter runs, and stays null if the cache returned null for that key.
		/// </summary>
		private ItemPropertyDef _balDepth = null;
		private ItemPropertyDef _balInvMethod = null;
		private ItemPropertyDef _balSpan = null;
		private ItemPropertyDef _balType = null;
		private ItemPropertyDef _condTheorM = null;
		private ItemPropertyDef _condMethod = null;
		private ItemPropertyDef _condValue = null;
		private ItemPropertyDef _cndRatioM = null;
		private ItemPropertyDef _direction = null;
		private ItemPropertyDef _externalNode = null;
		private ItemPropertyDef _gasMethod = null;
		private ItemPropertyDef _gasRatioM = null;
		private ItemPropertyDef _gasTheorM = null;
		private ItemPropertyDef _gasValue = null;
		private ItemPropertyDef _negativeBal = null;
		private ItemPropertyDef _nodePlugIn = null;
		private ItemPropertyDef _oilMethod = null;
		private ItemPropertyDef _oilRatioM = null;
		private ItemPropertyDef _oilTheorM = null;
		private ItemPropertyDef _oilValue = null;
		private ItemPropertyDef _ownsOwnValues = null;
		private ItemPropertyDef _steamMethod = null;
		private ItemPropertyDef _steamValue = null;
		private ItemPropertyDef _stmRatioM = null;
		private ItemPropertyDef _watRatioM = null;
		private ItemPropertyDef _waterMethod = null;
		private ItemPropertyDef _waterTheorM = null;
		private ItemPropertyDef _waterValue = null;

		/// <summary>
		/// The type key NET_MEMBER is repeated as a literal in every getter and must stay the same
		/// as the one in Def; the second argument is the property key looked up within that type.
		/// </summary>
		public ItemPropertyDef BalDepth {
			get { if (_balDepth == null)  {_balDepth = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "BAL_DEPTH"); }return _balDepth;}
		}
		public ItemPropertyDef BalInvMethod {
			get { if (_balInvMethod == null)  {_balInvMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "BAL_INV_METHOD"); }return _balInvMethod;}
		}
		public ItemPropertyDef BalSpan {
			get { if (_balSpan == null)  {_balSpan = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "BAL_SPAN"); }return _balSpan;}
		}
		public ItemPropertyDef BalType {
			get { if (_balType == null)  {_balType = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "BAL_TYPE"); }return _balType;}
		}
		public ItemPropertyDef CondTheorM {
			get { if (_condTheorM == null)  {_condTheorM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "COND_THEOR_M"); }return _condTheorM;}
		}
		public ItemPropertyDef CondMethod {
			get { if (_condMethod == null)  {_condMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "COND_METHOD"); }return _condMethod;}
		}
		public ItemPropertyDef CondValue {
			get { if (_condValue == null)  {_condValue = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "COND_VALUE"); }return _condValue;}
		}
		/// <summary>
		/// The key is CND_RATIO_M, while the neighbouring getters use COND_ for their keys, so key
		/// strings must be copied exactly rather than spelled from property names.
		/// </summary>
		public ItemPropertyDef CndRatioM {
			get { if (_cndRatioM == null)  {_cndRatioM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "CND_RATIO_M"); }return _cndRatioM;}
		}
		public ItemPropertyDef Direction {
			get { if (_direction == null)  {_direction = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "DIRECTION"); }return _direction;}
		}
		public ItemPropertyDef ExternalNode {
			get { if (_externalNode == null)  {_externalNode = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "EXTERNAL_NODE"); }return _externalNode;}
		}
		public ItemPropertyDef GasMethod {
			get { if (_gasMethod == null)  {_gasMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "GAS_METHOD"); }return _gasMethod;}
		}
		public ItemPropertyDef GasRatioM {
			get { if (_gasRatioM == null)  {_gasRatioM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "GAS_RATIO_M"); }return _gasRatioM;}
		}
		public ItemPropertyDef GasTheorM {
			get { if (_gasTheorM == null)  {_gasTheorM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "GAS_THEOR_M"); }return _gasTheorM;}
		}
		public ItemPropertyDef GasValue {
			get { if (_gasValue == null)  {_gasValue = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "GAS_VALUE"); }return _gasValue;}
		}
		public ItemPropertyDef NegativeBal {
			get { if (_negativeBal == null)  {_negativeBal = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "NEGATIVE_BAL"); }return _negativeBal;}
		}
		public ItemPropertyDef NodePlugIn {
			get { if (_nodePlugIn == null)  {_nodePlugIn = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "NODE_PLUG_IN"); }return _nodePlugIn;}
		}
		public ItemPropertyDef OilMethod {
			get { if (_oilMethod == null)  {_oilMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "OIL_METHOD"); }return _oilMethod;}
		}
		public ItemPropertyDef OilRatioM {
			get { if (_oilRatioM == null)  {_oilRatioM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "OIL_RATIO_M"); }return _oilRatioM;}
		}
		public ItemPropertyDef OilTheorM {
			get { if (_oilTheorM == null)  {_oilTheorM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "OIL_THEOR_M"); }return _oilTheorM;}
		}
		public ItemPropertyDef OilValue {
			get { if (_oilValue == null)  {_oilValue = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "OIL_VALUE"); }return _oilValue;}
		}
		/// <summary>
		/// The property name and its key differ here: OwnsOwnValues reads BAL_OWNS_OWN, so
		/// searching this class for an OWNS_OWN_VALUES key finds no match.
		/// </summary>
		public ItemPropertyDef OwnsOwnValues {
			get { if (_ownsOwnValues == null)  {_ownsOwnValues = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "BAL_OWNS_OWN"); }return _ownsOwnValues;}
		}
		public ItemPropertyDef SteamMethod {
			get { if (_steamMethod == null)  {_steamMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "STEAM_METHOD"); }return _steamMethod;}
		}
		public ItemPropertyDef SteamValue {
			get { if (_steamValue == null)  {_steamValue = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "STEAM_VALUE"); }return _steamValue;}
		}
		public ItemPropertyDef StmRatioM {
			get { if (_stmRatioM == null)  {_stmRatioM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "STM_RATIO_M"); }return _stmRatioM;}
		}
		/// <summary>
		/// WatRatioM uses the WAT_ prefix while WaterMethod, WaterTheorM and WaterValue use WATER_;
		/// as with STM_RATIO_M against the STEAM_ keys, each literal must match the cache's key as
		/// written.
		/// </summary>
		public ItemPropertyDef WatRatioM {
			get { if (_watRatioM == null)  {_watRatioM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "WAT_RATIO_M"); }return _watRatioM;}
		}
		public ItemPropertyDef WaterMethod {
			get { if (_waterMethod == null)  {_waterMethod = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "WATER_METHOD"); }return _waterMethod;}
		}
		public ItemPropertyDef WaterTheorM {
			get { if (_waterTheorM == null)  {_waterTheorM = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "WATER_THEOR_M"); }return _waterTheorM;}
		}
		/// <summary>
		/// The last lookup follows the same rule as the rest: the first read that gets a non-null
		/// result fixes the value this instance returns for WaterValue from then on.
		/// </summary>
		public ItemPropertyDef WaterValue {
			get { if (_waterValue == null)  {_waterValue = ItemTypeDefCache.GetPropertyDef("NET_MEMBER", "WATER_VALUE"); }return _waterValue;}
		}
	}
}
