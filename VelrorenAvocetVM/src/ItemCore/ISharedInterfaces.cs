/*
 * CodeListRequest names one code list by application, list type and culture for data contract or
 * XML transfer. CodeListCacheFactoryBase is the default source that CodeListCache asks for lists
 * it does not hold. It supplies no tables and no versions, and reports that it is not a server.
 */
using System;
using System.Runtime.Serialization;


namespace Velroren.AvocetVM.ItemCore
{
    // For serialization of collection of codelist items


    [Serializable]
    [DataContract]
    public class CodeListRequest 
    {
        public CodeListRequest() {}

        /// <summary>
        /// Version is left null by this constructor.
        /// </summary>
        public CodeListRequest(string appId, string listType, string culture)
        {
            this.AppId = appId;
            this.ListType = listType;
            this.Culture = culture;
        }

        [DataMember]
        [System.Xml.Serialization.XmlAttribute]
        public string AppId { get; set; }

        [DataMember]
        [System.Xml.Serialization.XmlAttribute]
        public string ListType { get; set; }

        [DataMember]
        [System.Xml.Serialization.XmlAttribute]
        public string Culture { get; set; }

        [DataMember]
        [System.Xml.Serialization.XmlAttribute]
        public string Version { get; set; }
    }

    public class CodeListCacheFactoryBase
    {
        public CodeListCacheFactoryBase() { }

        /// <summary>
        /// A subclass can override this to supply tables. This default makes every factory lookup
        /// miss, so CodeListCache.GetCodeList returns null for any list it does not already cache.
        /// </summary>
        public virtual System.Data.DataTable GetDataTable(string listType, string culture)
        {
            return null;
        }

        public virtual string GetListVersion(string listType, string culture)
        {
            return null;
        }
        /// <summary>
        /// The default reports false; nothing in CodeListCache reads it.
        /// </summary>
        public virtual bool IsServer
        {
            get
            {
                return false;
            }
        }
    }
}
