/*
 * Describes one application for DataContractSerializer. The Name values in DataContract and
 * DataMember fix the serialized element names, so renaming a C# property leaves the format
 * unchanged, while editing a Name string stops existing data from mapping onto that member.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Config
{
    [DataContract(Name = "application")]
    public class ApplicationDef
    {   
        [DataMember(Name = "appId")]
        public string AppId { get; set; }

        [DataMember(Name = "desc")]
        public string Desc { get; set; }

        [DataMember(Name = "authenticationType")]
        public string AuthenticationType { get; set; }

        [DataMember(Name = "unitSystem")]
        public string UnitSystem { get; set; }

        [DataMember(Name = "unitConversionCatalog")]
        public string UnitConversionCatalog { get; set; }

        [DataMember(Name = "defaultCulture")]
        public string DefaultCulture { get; set; }

        /// <summary>
        /// Each entry is a CultureDef. DefaultCulture is a separate string, and nothing here checks
        /// it against this list.
        /// </summary>
        [DataMember(Name = "cultures")]
        public List<CultureDef> Cultures { get; set; }

        [DataMember(Name = "tenant")]
        public string Tenant { get; set; }
        
        [DataMember(Name = "clientId")]
        public string ClientId { get; set; }
    }
}
