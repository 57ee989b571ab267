/*
 * Holds one list of ItemNavPropertyProp entries, read and written through SetValue; the default
 * constructor leaves it null.
 */
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Navigation
{
    [DataContract]
    [Serializable]
    public class ItemNavTrans : NotifyAndErrorsBase
    {
        List<ItemNavPropertyProp> itemNavTransProps;

        public ItemNavTrans()
        {
        }

        /// <summary>
        /// The list is held by reference, so edits to the returned list change this object
        /// directly.
        /// </summary>
        [DataMember]
        public List<ItemNavPropertyProp> ItemNavTransProps
        {
            get
            {
                return itemNavTransProps;
            }
            set
            {
                SetValue(ref itemNavTransProps, value, "ItemNavTransProps");
            }
        }
    }
}
