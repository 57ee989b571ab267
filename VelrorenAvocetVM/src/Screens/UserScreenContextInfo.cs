/*
 * Carries the context a user screen opens in: an item type, subtype ids, screen and screen
 * configuration ids, an as-of date and a scenario id. Setting either id, through the constructor
 * or its property, also recomputes a derived value with MiscUtils.GetHashedId, so the id and its
 * Guid property stay in step. The Guid properties are read-only and excluded from XML. The subtype
 * list is kept non-null by replacing null with a new empty list.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Screens
{
    public class UserScreenContextInfo
    {
        private string _typeName;
        private List<string> _subTypeIds;
        private string _screenConfigId;
        private string _screenConfigGuid;
        private string _screenId;
        private string _screenGuid;
        private DateTime _asOf;
        private string _scenarioId;

        public UserScreenContextInfo()
        {
            _subTypeIds = new List<string>();
        }

        public UserScreenContextInfo(string typeName, List<string> subTypeIds, string screenConfigId,
            string screenId, DateTime asOf, string scenarioId)
        {
            _typeName = typeName;
            _subTypeIds = subTypeIds ?? new List<string>();
            _SetScreenConfigId(screenConfigId);
            _SetScreenId(screenId);
            _asOf = asOf;
            _scenarioId = scenarioId;
        }

        /// <summary>
        /// Gives a context dated today, with every id null and an empty subtype list; the hashed
        /// ids hold whatever GetHashedId returns for null.
        /// </summary>
        public static UserScreenContextInfo CreateEmpty()
        {
            return new UserScreenContextInfo(null, null, null, null, DateTime.Today, null);
        }

        [XmlAttribute]
        public DateTime AsOf
        {
            [DebuggerStepThrough]
            get { return _asOf; }
            [DebuggerStepThrough]
            set { _asOf = value; }
        }

        [XmlAttribute]
        public string TypeName
        {
            [DebuggerStepThrough]
            get { return _typeName; }
            [DebuggerStepThrough]
            set { _typeName = value; }
        }

        /// <summary>
        /// Carries no XmlAttribute, so XmlSerializer writes the list as a child element rather than
        /// as an attribute.
        /// </summary>
        public List<string> SubTypeIds
        {
            [DebuggerStepThrough]
            get { return _subTypeIds; }
            [DebuggerStepThrough]
            set { _subTypeIds = value ?? new List<string>(); }
        }

        [XmlAttribute]
        public string ScreenId
        {
            [DebuggerStepThrough]
            get { return _screenId; }
            [DebuggerStepThrough]
            set { _SetScreenId(value); }
        }

        /// <summary>
        /// Assigning _screenId directly instead would leave ScreenGuid holding the hash of the
        /// previous id.
        /// </summary>
        private void _SetScreenId(string value)
        {
            _screenId = value;
            _screenGuid = MiscUtils.GetHashedId(_screenId);
        }

        [XmlIgnore]
        public string ScreenGuid
        {
            [DebuggerStepThrough]
            get { return _screenGuid; }
        }

        [XmlAttribute]
        public string ScreenConfigId
        {
            [DebuggerStepThrough]
            get { return _screenConfigId; }
            [DebuggerStepThrough]
            set { _SetScreenConfigId(value); }
        }

        [XmlAttribute]
        public string ScenarioId
        {
            [DebuggerStepThrough]
            get { return _scenarioId; }
            [DebuggerStepThrough]
            set { _scenarioId = value; }
        }

        [XmlIgnore]
        public string ScreenConfigGuid
        {
            [DebuggerStepThrough]
            get { return _screenConfigGuid; }
        }

        private void _SetScreenConfigId(string value)
        {
            _screenConfigId = value;
            _screenConfigGuid = MiscUtils.GetHashedId(_screenConfigId);
        }
    }
}
