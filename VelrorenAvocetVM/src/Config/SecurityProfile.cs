/*
 * Two serializable containers: a profile pairs an Id, written as an XML attribute, with one
 * ItemLinkChain, and the config holds a list of profiles. Both implement IAfterDeserialize with
 * empty hooks that do nothing after loading.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.Config
{
    [Serializable]
    public class SecurityProfile : IAfterDeserialize
    {
        [DataMember]
        [XmlAttribute]
        public string Id { get; set; }

        [DataMember]
        public ItemLinkChain ItemLinkChains { get; set; }

        public void AfterDeserialize()
        {

        }
    }

    [Serializable]
    public class SecurityProfileConfig : IAfterDeserialize
    {
        [DataMember]
        public List<SecurityProfile> SecurityProfiles { get; set; }
        public void AfterDeserialize()
        {
        }
    }
}
