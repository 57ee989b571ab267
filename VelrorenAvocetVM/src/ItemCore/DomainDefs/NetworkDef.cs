/*
 * Supplies the NETWORK item definition and its property definitions, each fetched lazily from
 * ItemTypeDefCache under the NETWORK type key and cached in a per-instance field. Each getter
 * checks its field, calls the cache only while the field is null and returns the stored value, so
 * a null result is retried on the next read. Several property keys, such as BAL_DEPTH, DIRECTION
 * and the method and ratio keys, also appear in NetMemberDef, but here they are looked up under
 * NETWORK, so each class asks the cache for its own type's definition.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
    /// <summary>
    /// Once a getter has stored a non-null definition, that instance returns the same object on
    /// every later read and never asks the cache again, even if the cache's contents change.
    /// </summary>
    public class NetworkDef
    {
		private ItemDef _def = null;

		/// <summary>
		/// Def and the property getters are independent: reading a property does not load Def, and
		/// reading Def does not load any property.
		/// </summary>
		public ItemDef Def { get { if (_def == null) { _def = ItemTypeDefCache.GetItemDef( "NETWORK"); } return _def; } }

		/// <summary>
		/// All fields below start null and each is written only by its own getter.
		/// </summary>
		private ItemPropertyDef _allowNeg = null;
		private ItemPropertyDef _balDepth = null;
		private ItemPropertyDef _balInvMethod = null;
		private ItemPropertyDef _balMode = null;
		private ItemPropertyDef _balSpan = null;
		private ItemPropertyDef _clearPpaFlags = null;
		private ItemPropertyDef _direction = null;
		private ItemPropertyDef _gasMethod = null;
		private ItemPropertyDef _gasRatioM = null;
		private ItemPropertyDef _invAdjLevel = null;
		private ItemPropertyDef _invAdjPeriod = null;
		private ItemPropertyDef _invMethod = null;
		private ItemPropertyDef _invPayPeriod = null;
		private ItemPropertyDef _invValidity = null;
		private ItemPropertyDef _mtrValidity = null;
		private ItemPropertyDef _name = null;
		private ItemPropertyDef _negativeBal = null;
		private ItemPropertyDef _netDiagram = null;
		private ItemPropertyDef _nullAsZero = null;
		private ItemPropertyDef _oilMethod = null;
		private ItemPropertyDef _oilRatioM = null;
		private ItemPropertyDef _product = null;
		private ItemPropertyDef _saveBal = null;
		private ItemPropertyDef _saveEst = null;
		private ItemPropertyDef _saveFailed = null;
		private ItemPropertyDef _saveMode = null;
		private ItemPropertyDef _steamMethod = null;
		private ItemPropertyDef _stmRatioM = null;
		private ItemPropertyDef _ticketMethod = null;
		private ItemPropertyDef _type = null;
		private ItemPropertyDef _useTcktInv = null;
		private ItemPropertyDef _version = null;
		private ItemPropertyDef _watRatioM = null;
		private ItemPropertyDef _waterMethod = null;

		/// <summary>
		/// The second argument names the property within NETWORK; neither literal is checked here,
		/// so a misspelled key simply yields whatever the cache returns for that pair.
		/// </summary>
		public ItemPropertyDef AllowNeg {
			get { if (_allowNeg == null)  {_allowNeg = ItemTypeDefCache.GetPropertyDef("NETWORK", "ALLOW_NEG"); }return _allowNeg;}
		}
		public ItemPropertyDef BalDepth {
			get { if (_balDepth == null)  {_balDepth = ItemTypeDefCache.GetPropertyDef("NETWORK", "BAL_DEPTH"); }return _balDepth;}
		}
		public ItemPropertyDef BalInvMethod {
			get { if (_balInvMethod == null)  {_balInvMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "BAL_INV_METHOD"); }return _balInvMethod;}
		}
		public ItemPropertyDef BalMode {
			get { if (_balMode == null)  {_balMode = ItemTypeDefCache.GetPropertyDef("NETWORK", "BAL_MODE"); }return _balMode;}
		}
		public ItemPropertyDef BalSpan {
			get { if (_balSpan == null)  {_balSpan = ItemTypeDefCache.GetPropertyDef("NETWORK", "BAL_SPAN"); }return _balSpan;}
		}
		public ItemPropertyDef ClearPpaFlags {
			get { if (_clearPpaFlags == null)  {_clearPpaFlags = ItemTypeDefCache.GetPropertyDef("NETWORK", "CLEAR_PPA_FLAGS"); }return _clearPpaFlags;}
		}
		public ItemPropertyDef Direction {
			get { if (_direction == null)  {_direction = ItemTypeDefCache.GetPropertyDef("NETWORK", "DIRECTION"); }return _direction;}
		}
		public ItemPropertyDef GasMethod {
			get { if (_gasMethod == null)  {_gasMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "GAS_METHOD"); }return _gasMethod;}
		}
		public ItemPropertyDef GasRatioM {
			get { if (_gasRatioM == null)  {_gasRatioM = ItemTypeDefCache.GetPropertyDef("NETWORK", "GAS_RATIO_M"); }return _gasRatioM;}
		}
		public ItemPropertyDef InvAdjLevel {
			get { if (_invAdjLevel == null)  {_invAdjLevel = ItemTypeDefCache.GetPropertyDef("NETWORK", "INV_ADJ_LEVEL"); }return _invAdjLevel;}
		}
		public ItemPropertyDef InvAdjPeriod {
			get { if (_invAdjPeriod == null)  {_invAdjPeriod = ItemTypeDefCache.GetPropertyDef("NETWORK", "INV_ADJ_PERIOD"); }return _invAdjPeriod;}
		}
		public ItemPropertyDef InvMethod {
			get { if (_invMethod == null)  {_invMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "INV_METHOD"); }return _invMethod;}
		}
		public ItemPropertyDef InvPayPeriod {
			get { if (_invPayPeriod == null)  {_invPayPeriod = ItemTypeDefCache.GetPropertyDef("NETWORK", "INV_PAY_PERIOD"); }return _invPayPeriod;}
		}
		public ItemPropertyDef InvValidity {
			get { if (_invValidity == null)  {_invValidity = ItemTypeDefCache.GetPropertyDef("NETWORK", "INV_VALIDITY"); }return _invValidity;}
		}
		public ItemPropertyDef MtrValidity {
			get { if (_mtrValidity == null)  {_mtrValidity = ItemTypeDefCache.GetPropertyDef("NETWORK", "MTR_VALIDITY"); }return _mtrValidity;}
		}
		public ItemPropertyDef Name {
			get { if (_name == null)  {_name = ItemTypeDefCache.GetPropertyDef("NETWORK", "NAME"); }return _name;}
		}
		/// <summary>
		/// NegativeBal and AllowNeg use different keys, NEGATIVE_BAL and ALLOW_NEG, so they are two
		/// separate cached definitions.
		/// </summary>
		public ItemPropertyDef NegativeBal {
			get { if (_negativeBal == null)  {_negativeBal = ItemTypeDefCache.GetPropertyDef("NETWORK", "NEGATIVE_BAL"); }return _negativeBal;}
		}
		public ItemPropertyDef NetDiagram {
			get { if (_netDiagram == null)  {_netDiagram = ItemTypeDefCache.GetPropertyDef("NETWORK", "NET_DIAGRAM"); }return _netDiagram;}
		}
		public ItemPropertyDef NullAsZero {
			get { if (_nullAsZero == null)  {_nullAsZero = ItemTypeDefCache.GetPropertyDef("NETWORK", "NULL_AS_ZERO"); }return _nullAsZero;}
		}
		public ItemPropertyDef OilMethod {
			get { if (_oilMethod == null)  {_oilMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "OIL_METHOD"); }return _oilMethod;}
		}
		public ItemPropertyDef OilRatioM {
			get { if (_oilRatioM == null)  {_oilRatioM = ItemTypeDefCache.GetPropertyDef("NETWORK", "OIL_RATIO_M"); }return _oilRatioM;}
		}
		public ItemPropertyDef Product {
			get { if (_product == null)  {_product = ItemTypeDefCache.GetPropertyDef("NETWORK", "PRODUCT"); }return _product;}
		}
		public ItemPropertyDef SaveBal {
			get { if (_saveBal == null)  {_saveBal = ItemTypeDefCache.GetPropertyDef("NETWORK", "SAVE_BAL"); }return _saveBal;}
		}
		public ItemPropertyDef SaveEst {
			get { if (_saveEst == null)  {_saveEst = ItemTypeDefCache.GetPropertyDef("NETWORK", "SAVE_EST"); }return _saveEst;}
		}
		public ItemPropertyDef SaveFailed {
			get { if (_saveFailed == null)  {_saveFailed = ItemTypeDefCache.GetPropertyDef("NETWORK", "SAVE_FAILED"); }return _saveFailed;}
		}
		public ItemPropertyDef SaveMode {
			get { if (_saveMode == null)  {_saveMode = ItemTypeDefCache.GetPropertyDef("NETWORK", "SAVE_MODE"); }return _saveMode;}
		}
		public ItemPropertyDef SteamMethod {
			get { if (_steamMethod == null)  {_steamMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "STEAM_METHOD"); }return _steamMethod;}
		}
		public ItemPropertyDef StmRatioM {
			get { if (_stmRatioM == null)  {_stmRatioM = ItemTypeDefCache.GetPropertyDef("NETWORK", "STM_RATIO_M"); }return _stmRatioM;}
		}
		public ItemPropertyDef TicketMethod {
			get { if (_ticketMethod == null)  {_ticketMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "TICKET_METHOD"); }return _ticketMethod;}
		}
		/// <summary>
		/// With using System in scope, an unqualified Type inside this class binds to this property
		/// rather than System.Type, so code added here that needs the framework type must write
		/// System.Type.
		/// </summary>
		public ItemPropertyDef Type {
			get { if (_type == null)  {_type = ItemTypeDefCache.GetPropertyDef("NETWORK", "TYPE"); }return _type;}
		}
		public ItemPropertyDef UseTcktInv {
			get { if (_useTcktInv == null)  {_useTcktInv = ItemTypeDefCache.GetPropertyDef("NETWORK", "USE_TCKT_INV"); }return _useTcktInv;}
		}
		/// <summary>
		/// The same applies to Version: inside NetworkDef it names this property, and
		/// System.Version must be written out in full.
		/// </summary>
		public ItemPropertyDef Version {
			get { if (_version == null)  {_version = ItemTypeDefCache.GetPropertyDef("NETWORK", "VERSION"); }return _version;}
		}
		/// <summary>
		/// WatRatioM keys WAT_RATIO_M while WaterMethod keys WATER_METHOD; key literals are copied
		/// as they stand, not derived from property names.
		/// </summary>
		public ItemPropertyDef WatRatioM {
			get { if (_watRatioM == null)  {_watRatioM = ItemTypeDefCache.GetPropertyDef("NETWORK", "WAT_RATIO_M"); }return _watRatioM;}
		}
		public ItemPropertyDef WaterMethod {
			get { if (_waterMethod == null)  {_waterMethod = ItemTypeDefCache.GetPropertyDef("NETWORK", "WATER_METHOD"); }return _waterMethod;}
		}
	}
}
