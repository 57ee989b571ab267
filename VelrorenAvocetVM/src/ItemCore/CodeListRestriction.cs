/*
 * A restriction on a code list, read from XML. Column and CodeList come from attributes, and each
 * ListEntry element adds one allowed value. Contains tests one value against the set of allowed
 * values.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;


namespace Velroren.AvocetVM.ItemCore
{
    public class CodeListRestriction : ICodeListRestriction
    {
        string _column;
        string _codeList;
        HashSet<String> _listEntries = new HashSet<String>() {};

        public CodeListRestriction()
        {
        }

        [XmlAttribute()]
        public string Column
        {
            [DebuggerStepThrough]
            get { return _column; }
            [DebuggerStepThrough]
            set { _column = value; }
        }

        [XmlAttribute()]
        public string CodeList
        {
            [DebuggerStepThrough]
            get { return _codeList; }
            [DebuggerStepThrough]
            set { _codeList = value; }
        }

        [XmlElement("ListEntry")]
        public HashSet<String> ListEntries
        {
            [DebuggerStepThrough]
            get { return this._listEntries; }
            // The setter passes the value through MiscUtils.ToHashSet. The getter returns the
            // stored set itself, so adding to or removing from it changes what Contains answers.
            set { this._listEntries = MiscUtils.ToHashSet(value); }
        }

        public bool Contains(string codeValue)
        {
            bool result = false;

            // With no set, Contains returns false for every value, null included.
            if (this._listEntries != null)
            {
                result = this._listEntries.Contains(codeValue);
            }
            return result;
        }
    }
}
