/*
 * Holds four create/read/update/delete flags. The parameterless constructor grants all four. The
 * string constructor sets each flag by comparing its string with trueString using case-sensitive
 * ==, so "Y" against "Y" gives true and "y" gives false. The | and & operators combine flags one
 * by one into a new object: (true,false,false,false) | (false,true,false,false) gives
 * (true,true,false,false).
 */
using System;
using Velroren.AvocetVM.Enums.Security;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Security
{
    [Serializable]
    [DataContract]
    public class Crud
    {
        bool _c;
        bool _r;
        bool _u;
        bool _d;

        public Crud() : this(true, true, true, true) { }
        /// <summary>
        /// Copies the four flags, so later changes to either object do not affect the other. A null
        /// argument throws NullReferenceException.
        /// </summary>
        public Crud(Crud crud) : this(crud._c, crud._r, crud._u, crud._d) { }
        public Crud(string c, string r, string u, string d, string trueString) : this(c == trueString, r == trueString, u == trueString, d == trueString) { }
        public Crud(bool allPermissions) : this(allPermissions, allPermissions, allPermissions, allPermissions) { }
        public Crud(bool c, bool r, bool u, bool d)
        {
            _c = c;
            _r = r;
            _u = u;
            _d = d;
        }

        /// <summary>
        /// Neither operand is modified. A null operand throws NullReferenceException.
        /// </summary>
        public static Crud operator |(Crud x, Crud y)
        {
            return new Crud(x._c || y._c, x._r || y._r, x._u || y._u, x._d || y._d);
        }

        public static Crud operator &(Crud x, Crud y)
        {
            return new Crud(x._c && y._c, x._r && y._r, x._u && y._u, x._d && y._d);
        }

        public bool CanCrud(CrudEnum crudEnum)
        {
            bool retVal = false;

            switch (crudEnum)
            {
                case CrudEnum.Create: retVal = _c; break;
                case CrudEnum.Read: retVal = _r; break;
                case CrudEnum.Update: retVal = _u; break;
                case CrudEnum.Delete: retVal = _d; break;

                // Any enum value outside the four cases, such as a cast integer, throws here.
                default: throw new Exception(string.Format("Unhandled crudEnum {0}.", crudEnum));
            }

            return retVal;
        }

        public bool CanCrud(string crudEnum)
        {
            bool retVal = false;

            // Accepts only the exact lower-case letters. "C", longer strings and null all reach
            // the default branch and throw.
            switch (crudEnum)
            {
                case "c": retVal = _c; break;
                case "r": retVal = _r; break;
                case "u": retVal = _u; break;
                case "d": retVal = _d; break;

                default: throw new Exception(string.Format("Unhandled crudEnum {0}.", crudEnum));
            }

            return retVal;
        }

        /// <summary>
        /// These properties are the serialized surface: XML attributes and data-contract members
        /// that read and write the same four flags.
        /// </summary>
        [XmlAttribute]
        [DataMember]
        public bool Create { get { return _c; } set { _c = value; } }
        [XmlAttribute]
        [DataMember]
        public bool Read { get { return _r; } set { _r = value; } }
        [XmlAttribute]
        [DataMember]
        public bool Update { get { return _u; } set { _u = value; } }
        [XmlAttribute]
        [DataMember]
        public bool Delete { get { return _d; } set { _d = value; } }
    }
}
