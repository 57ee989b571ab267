/*
 * Gives lazy, per-instance access to the "GAS_METER" item definition and to the definitions of its
 * properties, all resolved through ItemTypeDefCache by type code and property code. Each getter
 * checks its own backing field and calls the cache only while that field is null. It then stores
 * and returns the result, so repeated reads on one instance reuse the first non-null answer.
 * Getters share no state beyond their own field and can be called in any order. Separate instances
 * keep separate fields, and each one does its own lookups.
 */
using System;

namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	/// <summary>
	/// Every backing field starts null because there is no constructor. The cost of a lookup is
	/// therefore paid on the first read of each property, not when the object is created.
	/// </summary>
	public class GasMeterDef
	{
		/// <summary>
		/// Backing fields are declared in the same order as their getters. Two of them,
		/// _pipeThermalExpCoeff and _plateThermalExpCoeff, use shorter names than the properties
		/// they back, so a search by property name will not find them.
		/// </summary>
		private ItemDef _def;
		private ItemPropertyDef _accId;
		private ItemPropertyDef _active;
		private ItemPropertyDef _atmPress;
		private ItemPropertyDef _coefficient;
		private ItemPropertyDef _coeffOfDisch;
		private ItemPropertyDef _diffRange;
		private ItemPropertyDef _diffMin;
		private ItemPropertyDef _dispType;
		private ItemPropertyDef _fdcId;
		private ItemPropertyDef _flwGasDens;
		private ItemPropertyDef _gasDens;
		private ItemPropertyDef _gasDensM;
		private ItemPropertyDef _gasEgyM;
		private ItemPropertyDef _gasMassM;
		private ItemPropertyDef _gasVolM;
		private ItemPropertyDef _kfactor;
		private ItemPropertyDef _legacyId;
		private ItemPropertyDef _massHeat;
		private ItemPropertyDef _mtrFactor;
		private ItemPropertyDef _effFactor;
		private ItemPropertyDef _elevation;
		private ItemPropertyDef _latitude;
		private ItemPropertyDef _pressReadM;
		private ItemPropertyDef _product;
		private ItemPropertyDef _mtrPress;
		private ItemPropertyDef _mtrTemp;
		private ItemPropertyDef _name;
		private ItemPropertyDef _nglFact;
		private ItemPropertyDef _period;
		private ItemPropertyDef _pipeMat;
		private ItemPropertyDef _pipeMeasTemp;
		private ItemPropertyDef _pipeSize;
		private ItemPropertyDef _pipeThermalExpCoeff;
		private ItemPropertyDef _plateMat;
		private ItemPropertyDef _plateMeasTemp;
		private ItemPropertyDef _plateSize;
		private ItemPropertyDef _plateThermalExpCoeff;
		private ItemPropertyDef _purpose;
		private ItemPropertyDef _resetVal;
		private ItemPropertyDef _rollover;
		private ItemPropertyDef _rolloverUom;
		private ItemPropertyDef _scale;
		private ItemPropertyDef _shrinkFrac;
		private ItemPropertyDef _statRange;
		private ItemPropertyDef _statMin;
		private ItemPropertyDef _stdPress;
		private ItemPropertyDef _stdTemp;
		private ItemPropertyDef _tapLoc;
		private ItemPropertyDef _tapType;
		private ItemPropertyDef _type;
		private ItemPropertyDef _volHeat;
		private ItemPropertyDef _zfactor;
		
		public ItemDef Def
		{
			get {
				// If GetItemDef returns null, the null is stored. The test stays true, and the
				// next read calls the cache again rather than returning a remembered failure.
				if (_def == null) {
					// Every GetPropertyDef call below passes this same type code as its first
					// argument. Changing the type code means changing each of those literals too,
					// or property definitions would come from a different type than Def.
					_def = ItemTypeDefCache.GetItemDef("GAS_METER");
				}
				return _def;
			}
		}
		
		public ItemPropertyDef AccId
		{
			get {
				if (_accId == null) {
					// This is the first property getter. All the others repeat this
					// check-fetch-store sequence with only the field and the property code
					// changed.
					_accId = ItemTypeDefCache.GetPropertyDef("GAS_METER","ACC_ID");
				}
				return _accId;
			}
		}
		
		public ItemPropertyDef Active
		{
			get {
				if (_active == null) {
					_active = ItemTypeDefCache.GetPropertyDef("GAS_METER","ACTIVE");
				}
				return _active;
			}
		}
		
		public ItemPropertyDef AtmPress
		{
			get {
				if (_atmPress == null) {
					_atmPress = ItemTypeDefCache.GetPropertyDef("GAS_METER","ATM_PRESS");
				}
				return _atmPress;
			}
		}
		
		public ItemPropertyDef Coefficient
		{
			get {
				if (_coefficient == null) {
					_coefficient = ItemTypeDefCache.GetPropertyDef("GAS_METER","COEFFICIENT");
				}
				return _coefficient;
			}
		}
		
		public ItemPropertyDef CoeffOfDisch
		{
			get {
				if (_coeffOfDisch == null) {
					_coeffOfDisch = ItemTypeDefCache.GetPropertyDef("GAS_METER","COEFF_OF_DISCH");
				}
				return _coeffOfDisch;
			}
		}
		
		public ItemPropertyDef DiffRange
		{
			get {
				if (_diffRange == null) {
					_diffRange = ItemTypeDefCache.GetPropertyDef("GAS_METER","DIFF_RANGE");
				}
				return _diffRange;
			}
		}
		
		public ItemPropertyDef DiffMin
		{
			get {
				if (_diffMin == null) {
					_diffMin = ItemTypeDefCache.GetPropertyDef("GAS_METER","DIFF_MIN");
				}
				return _diffMin;
			}
		}
		
		public ItemPropertyDef DispType
		{
			get {
				if (_dispType == null) {
					_dispType = ItemTypeDefCache.GetPropertyDef("GAS_METER","DISP_TYPE");
				}
				return _dispType;
			}
		}
		
		public ItemPropertyDef FdcId
		{
			get {
				if (_fdcId == null) {
					// The name follows the code with underscores dropped and each word
					// capitalized, so FDC_ID becomes FdcId. The short forms are kept as they are.
					_fdcId = ItemTypeDefCache.GetPropertyDef("GAS_METER","FDC_ID");
				}
				return _fdcId;
			}
		}
		
		public ItemPropertyDef FlwGasDens
		{
			get {
				if (_flwGasDens == null) {
					_flwGasDens = ItemTypeDefCache.GetPropertyDef("GAS_METER","FLW_GAS_DENS");
				}
				return _flwGasDens;
			}
		}
		
		public ItemPropertyDef GasDens
		{
			get {
				if (_gasDens == null) {
					_gasDens = ItemTypeDefCache.GetPropertyDef("GAS_METER","GAS_DENS");
				}
				return _gasDens;
			}
		}
		
		public ItemPropertyDef GasDensM
		{
			get {
				if (_gasDensM == null) {
					// GasDens and GasDensM have different codes, GAS_DENS and GAS_DENS_M, and
					// separate backing fields. Reading one never fills the other.
					_gasDensM = ItemTypeDefCache.GetPropertyDef("GAS_METER","GAS_DENS_M");
				}
				return _gasDensM;
			}
		}
		
		public ItemPropertyDef GasEgyM
		{
			get {
				if (_gasEgyM == null) {
					_gasEgyM = ItemTypeDefCache.GetPropertyDef("GAS_METER","GAS_EGY_M");
				}
				return _gasEgyM;
			}
		}
		
		public ItemPropertyDef GasMassM
		{
			get {
				if (_gasMassM == null) {
					_gasMassM = ItemTypeDefCache.GetPropertyDef("GAS_METER","GAS_MASS_M");
				}
				return _gasMassM;
			}
		}
		
		public ItemPropertyDef GasVolM
		{
			get {
				if (_gasVolM == null) {
					_gasVolM = ItemTypeDefCache.GetPropertyDef("GAS_METER","GAS_VOL_M");
				}
				return _gasVolM;
			}
		}
		
		public ItemPropertyDef Kfactor
		{
			get {
				if (_kfactor == null) {
					// A code without underscores becomes a single capitalized word, so KFACTOR
					// becomes Kfactor, not KFactor. ZFACTOR follows the same rule.
					_kfactor = ItemTypeDefCache.GetPropertyDef("GAS_METER","KFACTOR");
				}
				return _kfactor;
			}
		}
		
		public ItemPropertyDef LegacyId
		{
			get {
				if (_legacyId == null) {
					_legacyId = ItemTypeDefCache.GetPropertyDef("GAS_METER","LEGACY_ID");
				}
				return _legacyId;
			}
		}
		
		public ItemPropertyDef MassHeat
		{
			get {
				if (_massHeat == null) {
					// MASS_HEAT is also a property code under GAS_ANALYSIS. Here it is looked up
					// under GAS_METER instead, so the two classes store the results of separate
					// cache calls.
					_massHeat = ItemTypeDefCache.GetPropertyDef("GAS_METER","MASS_HEAT");
				}
				return _massHeat;
			}
		}
		
		public ItemPropertyDef MtrFactor
		{
			get {
				if (_mtrFactor == null) {
					_mtrFactor = ItemTypeDefCache.GetPropertyDef("GAS_METER","MTR_FACTOR");
				}
				return _mtrFactor;
			}
		}
		
		/// <summary>
		/// EffFactor, Elevation and Latitude sit between MtrFactor and PressReadM, out of the
		/// alphabetical order of the rest. Since no getter depends on another, their position has
		/// no effect.
		/// </summary>
		public ItemPropertyDef EffFactor
		{
			get {
				if (_effFactor == null) {
					_effFactor = ItemTypeDefCache.GetPropertyDef("GAS_METER","EFF_FACTOR");
				}
				return _effFactor;
			}
		}
		
		public ItemPropertyDef Elevation
		{
			get {
				if (_elevation == null) {
					_elevation = ItemTypeDefCache.GetPropertyDef("GAS_METER","ELEVATION");
				}
				return _elevation;
			}
		}
		
		public ItemPropertyDef Latitude
		{
			get {
				if (_latitude == null) {
					_latitude = ItemTypeDefCache.GetPropertyDef("GAS_METER","LATITUDE");
				}
				return _latitude;
			}
		}
		
		public ItemPropertyDef PressReadM
		{
			get {
				if (_pressReadM == null) {
					_pressReadM = ItemTypeDefCache.GetPropertyDef("GAS_METER","PRESS_READ_M");
				}
				return _pressReadM;
			}
		}
		
		public ItemPropertyDef Product
		{
			get {
				if (_product == null) {
					_product = ItemTypeDefCache.GetPropertyDef("GAS_METER","PRODUCT");
				}
				return _product;
			}
		}
		
		public ItemPropertyDef MtrPress
		{
			get {
				if (_mtrPress == null) {
					_mtrPress = ItemTypeDefCache.GetPropertyDef("GAS_METER","MTR_PRESS");
				}
				return _mtrPress;
			}
		}
		
		public ItemPropertyDef MtrTemp
		{
			get {
				if (_mtrTemp == null) {
					_mtrTemp = ItemTypeDefCache.GetPropertyDef("GAS_METER","MTR_TEMP");
				}
				return _mtrTemp;
			}
		}
		
		public ItemPropertyDef Name
		{
			get {
				if (_name == null) {
					// Name is an ordinary property here. It returns the definition for the NAME
					// property code, not a name value for this object.
					_name = ItemTypeDefCache.GetPropertyDef("GAS_METER","NAME");
				}
				return _name;
			}
		}
		
		public ItemPropertyDef NglFact
		{
			get {
				if (_nglFact == null) {
					_nglFact = ItemTypeDefCache.GetPropertyDef("GAS_METER","NGL_FACT");
				}
				return _nglFact;
			}
		}
		
		public ItemPropertyDef Period
		{
			get {
				if (_period == null) {
					// PERIOD is also fetched by GasAnalysisDef, but each class keeps its own
					// field. Reading it here does not fill the other class's copy.
					_period = ItemTypeDefCache.GetPropertyDef("GAS_METER","PERIOD");
				}
				return _period;
			}
		}
		
		public ItemPropertyDef PipeMat
		{
			get {
				if (_pipeMat == null) {
					_pipeMat = ItemTypeDefCache.GetPropertyDef("GAS_METER","PIPE_MAT");
				}
				return _pipeMat;
			}
		}
		
		public ItemPropertyDef PipeMeasTemp
		{
			get {
				if (_pipeMeasTemp == null) {
					_pipeMeasTemp = ItemTypeDefCache.GetPropertyDef("GAS_METER","PIPE_MEAS_TEMP");
				}
				return _pipeMeasTemp;
			}
		}
		
		public ItemPropertyDef PipeSize
		{
			get {
				if (_pipeSize == null) {
					_pipeSize = ItemTypeDefCache.GetPropertyDef("GAS_METER","PIPE_SIZE");
				}
				return _pipeSize;
			}
		}
		
		public ItemPropertyDef PipeThermalExpansionCoefficient
		{
			get {
				if (_pipeThermalExpCoeff == null) {
					// The property name is spelled out in full while the code is PIPE_THERM_EXP.
					// This is one of only two places where the usual name-to-code rule does not
					// hold.
					_pipeThermalExpCoeff = ItemTypeDefCache.GetPropertyDef("GAS_METER","PIPE_THERM_EXP");
				}
				return _pipeThermalExpCoeff;
			}
		}
		
		public ItemPropertyDef PlateMat
		{
			get {
				if (_plateMat == null) {
					_plateMat = ItemTypeDefCache.GetPropertyDef("GAS_METER","PLATE_MAT");
				}
				return _plateMat;
			}
		}
		
		public ItemPropertyDef PlateMeasTemp
		{
			get {
				if (_plateMeasTemp == null) {
					_plateMeasTemp = ItemTypeDefCache.GetPropertyDef("GAS_METER","PLATE_MEAS_TEMP");
				}
				return _plateMeasTemp;
			}
		}
		
		public ItemPropertyDef PlateSize
		{
			get {
				if (_plateSize == null) {
					_plateSize = ItemTypeDefCache.GetPropertyDef("GAS_METER","PLATE_SIZE");
				}
				return _plateSize;
			}
		}
		
		public ItemPropertyDef PlateThermalExpansionCoefficient
		{
			get {
				if (_plateThermalExpCoeff == null) {
					// This is the second exception to the name-to-code rule: the property
					// PlateThermalExpansionCoefficient reads the code PLATE_THERM_EXP.
					_plateThermalExpCoeff = ItemTypeDefCache.GetPropertyDef("GAS_METER","PLATE_THERM_EXP");
				}
				return _plateThermalExpCoeff;
			}
		}
		
		public ItemPropertyDef Purpose
		{
			get {
				if (_purpose == null) {
					_purpose = ItemTypeDefCache.GetPropertyDef("GAS_METER","PURPOSE");
				}
				return _purpose;
			}
		}
		
		public ItemPropertyDef ResetVal
		{
			get {
				if (_resetVal == null) {
					_resetVal = ItemTypeDefCache.GetPropertyDef("GAS_METER","RESET_VAL");
				}
				return _resetVal;
			}
		}
		
		public ItemPropertyDef Rollover
		{
			get {
				if (_rollover == null) {
					_rollover = ItemTypeDefCache.GetPropertyDef("GAS_METER","ROLLOVER");
				}
				return _rollover;
			}
		}
		
		public ItemPropertyDef RolloverUom
		{
			get {
				if (_rolloverUom == null) {
					// ROLLOVER and ROLLOVER_UOM are separate codes with separate fields, so a
					// caller that needs both makes two cache calls on first use.
					_rolloverUom = ItemTypeDefCache.GetPropertyDef("GAS_METER","ROLLOVER_UOM");
				}
				return _rolloverUom;
			}
		}
		
		public ItemPropertyDef Scale
		{
			get {
				if (_scale == null) {
					_scale = ItemTypeDefCache.GetPropertyDef("GAS_METER","SCALE");
				}
				return _scale;
			}
		}
		
		public ItemPropertyDef ShrinkFrac
		{
			get {
				if (_shrinkFrac == null) {
					_shrinkFrac = ItemTypeDefCache.GetPropertyDef("GAS_METER","SHRINK_FRAC");
				}
				return _shrinkFrac;
			}
		}
		
		public ItemPropertyDef StatRange
		{
			get {
				if (_statRange == null) {
					_statRange = ItemTypeDefCache.GetPropertyDef("GAS_METER","STAT_RANGE");
				}
				return _statRange;
			}
		}
		
		public ItemPropertyDef StatMin
		{
			get {
				if (_statMin == null) {
					// StatMin and StatRange follow the same pairing as DiffMin and DiffRange, but
					// each one is still fetched independently.
					_statMin = ItemTypeDefCache.GetPropertyDef("GAS_METER","STAT_MIN");
				}
				return _statMin;
			}
		}
		
		public ItemPropertyDef StdPress
		{
			get {
				if (_stdPress == null) {
					_stdPress = ItemTypeDefCache.GetPropertyDef("GAS_METER","STD_PRESS");
				}
				return _stdPress;
			}
		}
		
		public ItemPropertyDef StdTemp
		{
			get {
				if (_stdTemp == null) {
					_stdTemp = ItemTypeDefCache.GetPropertyDef("GAS_METER","STD_TEMP");
				}
				return _stdTemp;
			}
		}
		
		public ItemPropertyDef TapLoc
		{
			get {
				if (_tapLoc == null) {
					_tapLoc = ItemTypeDefCache.GetPropertyDef("GAS_METER","TAP_LOC");
				}
				return _tapLoc;
			}
		}
		
		public ItemPropertyDef TapType
		{
			get {
				if (_tapType == null) {
					_tapType = ItemTypeDefCache.GetPropertyDef("GAS_METER","TAP_TYPE");
				}
				return _tapType;
			}
		}
		
		/// <summary>
		/// Inside this class, the simple name Type now resolves to this property by C# member
		/// lookup. Any code added here that needs System.Type must write it fully qualified.
		/// </summary>
		public ItemPropertyDef Type
		{
			get {
				if (_type == null) {
					_type = ItemTypeDefCache.GetPropertyDef("GAS_METER","TYPE");
				}
				return _type;
			}
		}
		
		public ItemPropertyDef VolHeat
		{
			get {
				if (_volHeat == null) {
					_volHeat = ItemTypeDefCache.GetPropertyDef("GAS_METER","VOL_HEAT");
				}
				return _volHeat;
			}
		}
		
		public ItemPropertyDef Zfactor
		{
			get {
				if (_zfactor == null) {
					// Zfactor is the last property of the type. A new property needs a backing
					// field, a getter with the same null check, and a literal pair that uses
					// "GAS_METER".
					_zfactor = ItemTypeDefCache.GetPropertyDef("GAS_METER","ZFACTOR");
				}
				return _zfactor;
			}
		}
	}
}
