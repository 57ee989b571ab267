/*
 * One entry of an application's culture list, serialized under the DataMember names.
 * DefaultTimeFormat is an int? so it may be absent.
 */
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Config
{
    [DataContract(Name = "culture")]
    public class CultureDef
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "desc")]
        public string Desc { get; set; }

        [DataMember(Name = "defaultDateFormat")]
        public string DefaultDateFormat { get; set; }

        [DataMember(Name = "defaultTimeFormat")]
        public int? DefaultTimeFormat { get; set; }
    }
}
