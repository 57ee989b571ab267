using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config.UiConfig
{
	/// <summary>
	/// Contains a filter definition that can be used in conjunction with a sub-item-type to determine whether or not a particular item
	/// is of the sub-item type. The filter definition has a set of filter entries that are analyzed upon a filter definition check.
	/// </summary>
	[Serializable]
    [KnownType(typeof(FilterEntry))]
    [KnownType(typeof(FilterEntryGroup))]
    [DataContract]
    public class ItemFilterDef : IItemFilterDef
    {
        private List<FilterElementBase> _filterElements;

        #region *** Ctors ***

        /// <summary>
        /// Ctr
        /// </summary>
        public ItemFilterDef()
        {
            _filterElements = new List<FilterElementBase>();
        }

        /// <summary>
        /// Ctr
        /// </summary>
        /// <param name="filterElements"></param>
        public ItemFilterDef(IEnumerable<FilterElementBase> filterElements)
        {
            // Copies the sequence with ToList; a null argument throws.
            _filterElements = filterElements.ToList();
        }

        #endregion


        #region *** Public Properties ***

        /// <summary>
        /// The setter copies with ToList, so a null assignment throws.
        /// </summary>
        [DataMember]
        public List<FilterElementBase> FilterElements
        {
            get { return _filterElements; }
            set { _filterElements = value.ToList(); }
        }

        #endregion


        #region *** Protected and Internal Methods ***

        /// <summary>
        /// Wraps this filter's elements in a sub-type definition and lets that decide whether the
        /// item matches as of the given date. The list is handed over directly, not copied.
        /// </summary>
        public bool IsItemOfTypeFilterDefinition(Item filterItem, DateTime asOfDate)
        {
            bool rslt = false;

            SubTypeFilterDefinition subTypeFilter = new SubTypeFilterDefinition { FilterElements = FilterElements };

            SubTypeDefinition subTypeDef = new SubTypeDefinition { FilterDefinition = subTypeFilter };
            if (subTypeDef.IsItemOfSubType(filterItem, asOfDate))
                rslt = true;

            
            return rslt;
        }
        #endregion
    }
}
