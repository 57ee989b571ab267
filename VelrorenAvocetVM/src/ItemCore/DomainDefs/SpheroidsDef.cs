
/*
 * Lazily resolves and caches, per instance, the "SPHEROIDS" item definition and its property
 * definitions from ItemTypeDefCache. Each getter calls the cache only while its backing field is
 * null and afterwards returns the stored object.
 */
namespace Velroren.AvocetVM.ItemCore.DomainDefs
{
	public class SpheroidsDef
	{
		#region - ItemDef -
		private ItemDef _def;
		public ItemDef Def { 
			get {
				if (_def == null)
				{
					// A null result keeps _def null, so the next Def read repeats the lookup.
					_def = ItemTypeDefCache.GetItemDef("SPHEROIDS");
				}
				return _def;
			}
		}		
		#endregion

		#region - PropertyDefs -
		private ItemPropertyDef _code;
		public ItemPropertyDef Code {
			get { 
				if(_code == null)
				{
					_code = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "CODE");
				}
				return _code;
			}
		}

		private ItemPropertyDef _falseEasting;
		public ItemPropertyDef FalseEasting {
			get { 
				if(_falseEasting == null)
				{
					// Property keys such as "FALSE_EASTING" are literal strings passed along with
					// the item-type key. A misspelling compiles and shows up only when the cache
					// is consulted.
					_falseEasting = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "FALSE_EASTING");
				}
				return _falseEasting;
			}
		}

		private ItemPropertyDef _label;
		public ItemPropertyDef Label {
			get { 
				if(_label == null)
				{
					_label = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "LABEL");
				}
				return _label;
			}
		}

		private ItemPropertyDef _scaleFactor;
		public ItemPropertyDef ScaleFactor {
			get { 
				if(_scaleFactor == null)
				{
					_scaleFactor = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "SCALE_FACTOR");
				}
				return _scaleFactor;
			}
		}

		private ItemPropertyDef _semimajorAxis;
		public ItemPropertyDef SemimajorAxis {
			get { 
				if(_semimajorAxis == null)
				{
					_semimajorAxis = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "SEMIMAJOR_AXIS");
				}
				return _semimajorAxis;
			}
		}

		private ItemPropertyDef _semiminorAxis;
		public ItemPropertyDef SemiminorAxis {
			get { 
				if(_semiminorAxis == null)
				{
					// SemimajorAxis and SemiminorAxis use distinct keys. The two getters differ
					// only in their key and their backing field.
					_semiminorAxis = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "SEMIMINOR_AXIS");
				}
				return _semiminorAxis;
			}
		}

		private ItemPropertyDef _southOffset;
		public ItemPropertyDef SouthOffset {
			get { 
				if(_southOffset == null)
				{
					_southOffset = ItemTypeDefCache.GetPropertyDef("SPHEROIDS", "SOUTH_OFFSET");
				}
				return _southOffset;
			}
		}
		#endregion
	}
}
