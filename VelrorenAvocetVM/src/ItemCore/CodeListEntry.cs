/*
 * A code list entry that can be serialized: a code, its display text and an optional parent code.
 * The data contract and XML attribute markings let it travel as a data contract or as the XML
 * attributes Code, Text and Parent.
 */
using System.Diagnostics;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;

using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.ItemCore
{
    [DataContract]
    public class CodeListEntry
    {
        string _code;
        string _text;
        string _parent;

        /// <summary>
        /// The constructor is private, so callers outside the class must use the public
        /// constructors or CreateNullEntry.
        /// </summary>
        private CodeListEntry()
        {
        }

        public CodeListEntry(string code, string text)
            :
            this(code, text, null)
        {
        }

        public CodeListEntry(string code, string text, string parent)
        {
            this._code = code;
            this._text = text;
            this._parent = parent;
        }

        /// <summary>
        /// The null entry has a null code but an empty, non-null text, so code that reads Text gets
        /// an empty string rather than null.
        /// </summary>
        public static CodeListEntry CreateNullEntry()
        {
            return new CodeListEntry(null, string.Empty, null);
        }

        [DataMember]
        [XmlAttribute]
        public string Code
        {
            [DebuggerStepThrough]
            get { return _code; }
            [DebuggerStepThrough]
            set { _code = value; }
        }

        [DataMember]
        [XmlAttribute]
        public string Text
        {
            [DebuggerStepThrough]
            get { return _text; }
            [DebuggerStepThrough]
            set { _text = value; }
        }

        [DataMember]
        [XmlAttribute]
        public string Parent
        {
            [DebuggerStepThrough]
            get { return _parent; }
            [DebuggerStepThrough]
            set { _parent = value; }
        }
    }
}
