/*
 * Holds the XML-configured rules for automatically creating a record: a source type, a date type
 * and the roles allowed to use it. Each enum lives in a typed property that the serializer
 * ignores, and a string twin carries it to and from an XML attribute through the MiscUtils enum
 * conversions. Roles are repeated Role elements, and the list is never left null. HasPermission
 * treats an empty role list as open to everyone.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens
{
    public class AutoCreateRecordConfig
    {
        private AutoCreateSourceType _sourceType;
        private AutoCreateDateType _dateType;
        private List<string> _roles;

        public AutoCreateRecordConfig()
        {
            this._sourceType = AutoCreateSourceType.None;
            this._dateType = AutoCreateDateType.Unspecified;
            this._roles = new List<string>();
        }

        [XmlIgnore]
        public AutoCreateSourceType SourceType
        {
            get { return this._sourceType; }
            set { this._sourceType = value; }
        }

        [XmlAttribute(AttributeName = "SourceType")]
        public string SourceTypeForXml
        {
            [DebuggerStepThrough]
            get { return MiscUtils.GetEnumString<AutoCreateSourceType>(this._sourceType); }
            // When the conversion returns null, GetValueOrDefault stores the enum's zero value
            // instead.
            set { this._sourceType = MiscUtils.GetEnumValue<AutoCreateSourceType>(value).GetValueOrDefault(); }
        }


        [XmlIgnore]
        public AutoCreateDateType DateType
        {
            get { return this._dateType; }
            set { this._dateType = value; }
        }

        [XmlAttribute(AttributeName = "DateType")]
        public string DateTypeForXml
        {
            [DebuggerStepThrough]
            get { return MiscUtils.GetEnumString<AutoCreateDateType>(this._dateType); }
            // As with SourceTypeForXml, a null conversion result leaves the field at the enum's
            // zero value.
            set { this._dateType = MiscUtils.GetEnumValue<AutoCreateDateType>(value).GetValueOrDefault(); }
        }

        [XmlElement(ElementName = "Role")]
        public List<string> Roles 
        {
            [DebuggerStepThrough]
            get { return this._roles; }
            set
            {
                // A null assignment, such as one made by a serializer, becomes an empty list, so
                // readers of Roles never get null.
                var v = value == null ? new List<string>() : value;
                this._roles = v;
            }
        }

        /// <summary>
        /// Grants access when no roles are configured; otherwise it checks roles in list order and
        /// stops at the first one the current principal holds. Example: with roles {"A","B"} and a
        /// user only in B, A fails, B succeeds, and the result is true. A user in neither gets
        /// false.
        /// </summary>
        public bool HasPermission()
        {
            bool permission = true;

            if (this._roles != null && this._roles.Count > 0)
            {
                permission = false;

                foreach (var role in this._roles)
                {
                    if (ThreadUtils.CurrentPrincipal.IsInRole(role))
                    {
                        permission = true;
                        break;
                    }
                }
            }

            return permission;
        }
    }
}
