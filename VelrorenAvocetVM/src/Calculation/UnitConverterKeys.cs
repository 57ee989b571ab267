/*
 * Defines composite keys for the unit converter, and every one puts an application id in its first
 * slot. Each key names the remaining slots of a generic two-part, three-part or four-part string
 * key. The named properties do no work of their own: each getter and setter reads or writes the
 * matching slot of the base key. The XmlAttribute marks let each slot serialize as an attribute
 * under its readable name. The two keys that carry a culture also implement IAppIdCultureKey and
 * offer a shorter constructor that takes the culture from the current thread.
 */
using System;
using System.Xml.Serialization;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Calculation
{
    /// <summary>
    /// Pairs an application id with a uom id, stored as First and Second.
    /// </summary>
    [Serializable]
    public class UnitConverterKey : DoubleKey, IAppIdKey
    {
        public UnitConverterKey(string appId, string uomId)
            : base(appId, uomId)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string UomId { get { return Second; } set { Second = value; } }
    }

    [Serializable]
    public class UnitConverterVersionKey : DoubleKey, IAppIdKey
    {
        public UnitConverterVersionKey(string appId, string versionContext)
            : base(appId, versionContext)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string VersionContext { get { return Second; } set { Second = value; } }
    }

    /// <summary>
    /// The second slot holds a set name rather than a uom id.
    /// </summary>
    [Serializable]
    public class UnitConverterSetKey : DoubleKey, IAppIdKey
    {
        public UnitConverterSetKey(string appId, string name)
            : base(appId, name)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string Name { get { return Second; } set { Second = value; } }
    }

    [Serializable]
    public class UnitConverterItemKey : MultiStringKey, IAppIdKey
    {
        /// <summary>
        /// The constructor fixes the order appId, itemId, typeName, propertyName. The four
        /// properties below index Keys[0] to Keys[3] in that same order, so reordering the array
        /// would change which property reads which value.
        /// </summary>
        public UnitConverterItemKey(string appId, string itemId, string typeName, string propertyName)
            : base(new string[] { appId, itemId, typeName, propertyName })
        {
        }

        [XmlAttribute]
        public string AppId { get { return Keys[0]; } set { Keys[0] = value; } }

        [XmlAttribute]
        public string ItemId { get { return Keys[1]; } set { Keys[1] = value; } }

        [XmlAttribute]
        public string TypeName { get { return Keys[2]; } set { Keys[2] = value; } }

        [XmlAttribute]
        public string PropertyName { get { return Keys[3]; } set { Keys[3] = value; } }
    }

    /// <summary>
    /// Same shape as UnitConverterKey, but its second slot is named as a base uom id.
    /// </summary>
    [Serializable]
    public class UnitConverterBaseUomKey : DoubleKey, IAppIdKey
    {
        public UnitConverterBaseUomKey(string appId, string baseUomId)
            : base(appId, baseUomId)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string BaseUomId { get { return Second; } set { Second = value; } }
    }

    [Serializable]
    public class UnitConverterPropertyClassKey : TripleKey, IAppIdKey, IAppIdCultureKey
    {
        public UnitConverterPropertyClassKey(string appId, string propertyClass, string culture)
            : base(appId, propertyClass, culture)
        {
        }

        /// <summary>
        /// The culture name is read from ThreadUtils.CurrentCulture once, when the key is built. A
        /// later change of culture leaves it as it was, so two keys for the same application and
        /// property class made under different cultures differ in their third slot.
        /// </summary>
        public UnitConverterPropertyClassKey(string appId, string propertyClass)
            : this(appId, propertyClass, ThreadUtils.CurrentCulture.Name)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string PropertyClass { get { return Second; } set { Second = value; } }

        [XmlAttribute]
        public string Culture { get { return Third; } set { Third = value; } }
    }

    [Serializable]
    public class UnitConverterCultureKey : TripleKey, IAppIdKey, IAppIdCultureKey
    {
        public UnitConverterCultureKey(string appId, string uomId, string culture)
            : base(appId, uomId, culture)
        {
        }

        /// <summary>
        /// As with the property-class key, the culture name is taken from the current thread only
        /// at construction. For example, a key built under one culture keeps that name even after
        /// the thread switches to another.
        /// </summary>
        public UnitConverterCultureKey(string appId, string uomId)
            : this(appId, uomId, ThreadUtils.CurrentCulture.Name)
        {
        }

        [XmlAttribute]
        public string AppId { get { return First; } set { First = value; } }

        [XmlAttribute]
        public string UomId { get { return Second; } set { Second = value; } }

        [XmlAttribute]
        public string Culture { get { return Third; } set { Third = value; } }
    }

}
