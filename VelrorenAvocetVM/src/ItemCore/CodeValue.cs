/*
 * Holds one selection from a code list. The constructor loads the list's entries through
 * CodeListCache.GetCodeTableListBoxEntries and selects the first one. SetByKey and SetByText move
 * the selection, and equality compares the list name and the selected entry.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

using Velroren.AvocetVM.Resources;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    [DataContract]
    public sealed class CodeValue
    {
        List<ListBoxEntry> codeList;
        ListBoxEntry selectedValue;
        string listName = "";

        public CodeValue(string listName)
        {
            this.codeList = CodeListCache.GetCodeTableListBoxEntries(listName);
            this.listName = listName;
            // The first entry is taken at once. GetCodeTableListBoxEntries returns null when
            // neither the cache nor the factory has the list, so the list must exist and hold at
            // least one row.
            this.selectedValue = codeList[0];
        }

        [DataMember]
        public ListBoxEntry Value
        {
            get
            {
                return this.selectedValue;
            }
            set
            {
                this.selectedValue = value;
            }
        }

        /// <summary>
        /// The first entry whose key matches wins, compared with ordinal string equality. With no
        /// match the current selection is left as it was; SetByText works the same way on the text.
        /// </summary>
        public void SetByKey(string key)
        {
            for (int i = 0; i < codeList.Count; i++)
            {
                if (codeList[i].key == key)
                {
                    this.selectedValue = codeList[i];
                    return;
                }
            }
        }

        public void SetByText(string text)
        {
            for (int i = 0; i < codeList.Count; i++)
            {
                if (codeList[i].text == text)
                {
                    this.selectedValue = codeList[i];
                    return;
                }
            }
        }

        /// <summary>
        /// Two references to the same object, or two nulls, are equal, and a null is never equal to
        /// a non-null. Any other pair is decided by _InnerMatch.
        /// </summary>
        public static bool operator ==(CodeValue a, CodeValue b)
        {
            if (object.ReferenceEquals(a, b))
            {
                return true;
            }
            if (((object) a == null) || ((object) b == null))
            {
                return false;
            }
            return _InnerMatch(a, b);
        }

        public static bool operator !=(CodeValue a, CodeValue b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            return this.selectedValue.ToString(); //return text to be shown in combo box           
        }
        /// <summary>
        /// Only the argument's type is checked; this instance's state is never read.
        /// </summary>
        public bool IsValid(object value)
        {
            if (value is ListBoxEntry)
                {
                    return true;
                }
            
            return false;
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj is CodeValue)
            {
                CodeValue other = obj as CodeValue;
                return Equals(other);
            }
            return false;
        }

        public bool Equals(CodeValue other)
        {
            return this == other;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        private static bool _InnerMatch(CodeValue a, CodeValue b)
        {
            // The list names compare by string value, and the selected entries compare with the ==
            // operator that applies to ListBoxEntry.
            return
               (a.listName == b.listName) &&
               (a.selectedValue == b.selectedValue);
        }

        /// <summary>
        /// Assigning a new list leaves the current selection as it was, even if that entry is not
        /// in the new list. SetByKey and SetByText then search the new list.
        /// </summary>
        [DataMember]
        public List<ListBoxEntry> ValueList
        {
            get
            {
                return this.codeList;
            }
            set
            {
                this.codeList = value;
            }
        }

    }
}
