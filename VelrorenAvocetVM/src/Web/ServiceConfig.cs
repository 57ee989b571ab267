/*
 * Describes a service setup as data-contract classes: endpoint groups, plugin lists for
 * serializers, encoders, decoders and parsers, and, in the derived class, exempt sites with
 * folders, pages and masks. The attributes set the names used when the classes are serialized, and
 * these are not always the property names. MergeWith folds one loaded config into another by
 * adopting or appending each list. The derived override then does the same for the sites after the
 * base lists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Web
{
    [DataContract(Name = "folder")]
    public class ServiceExemptFolder
    {
        /// <summary>
        /// The Location property is stored under the data name "name". ServiceExemptPage below
        /// stores its Name property under "location", so data must use these attribute names, not
        /// the property names.
        /// </summary>
        [DataMember(Name = "name")]
        public string Location { get; set; }
    }

    [DataContract(Name = "page")]
    public class ServiceExemptPage
    {
        [DataMember(Name = "location")]
        public string Name { get; set; }
    }

    [DataContract(Name = "allow")]
    public class ServiceExemptMask
    {
        [DataMember(Name = "mask")]
        public string Mask { get; set; }
    }

    [DataContract(Name = "site")]
    public class ServiceExemptSite
    {
        [DataMember(Name = "alias")]
        public string Alias { get; set; }

        [DataMember(Name = "folders")]
        public List<ServiceExemptFolder> Folders { get; set; }

        [DataMember(Name = "pages")]
        public List<ServiceExemptPage> Pages { get; set; }

        [DataMember(Name = "allow")]
        public List<ServiceExemptMask> Masks { get; set; }
    }

    [DataContract(Name = "endpoint")]
    public class ServiceEndpoint
    {
        [DataMember(Name = "url")]
        public string Url { get; set; }

        [DataMember(Name = "assembly")]
        public string Assembly { get; set; }

        [DataMember(Name = "class")]
        public string Class { get; set; }

        [DataMember(Name = "method")]
        public string Method { get; set; }
    }

    [DataContract(Name = "endpointGroup")]
    public class ServiceEndpointGroup
    {
        [DataMember(Name = "id")]
        public string Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "endpoints")]
        public List<ServiceEndpoint> Endpoints { get; set; }
    }

    [DataContract(Name = "plugin")]
    public class ServicePlugin
    {
        [DataMember(Name = "format")]
        public string Format { get; set; }

        [DataMember(Name = "assembly")]
        public string Assembly { get; set; }

        [DataMember(Name = "class")]
        public string Class { get; set; }
    }

    [DataContract(Name = "service")]
    public class ServiceConfig
    {
        [DataMember(Name = "groups")]
        public List<ServiceEndpointGroup> Groups { get; set; }

        [DataMember(Name = "serializers")]
        public List<ServicePlugin> Serializers { get; set; }

        [DataMember(Name = "encoders")]
        public List<ServicePlugin> Encoders { get; set; }

        [DataMember(Name = "decoders")]
        public List<ServicePlugin> Decoders { get; set; }

        [DataMember(Name = "parsers")]
        public List<ServicePlugin> Parsers { get; set; }

        /// <summary>
        /// merge or append new config... 
        /// perform a merge (no dublicate check at the moment)
        /// </summary>
        public virtual void MergeWith(ServiceConfig config)
        {
            // A null config leaves this one unchanged, and a null incoming list is skipped. If
            // this config's own list is null, it takes the incoming list object itself, so both
            // configs share it and later appends through either one change both. Otherwise the
            // incoming entries go after the existing ones: own Groups [A] merged with [B, C] gives
            // [A, B, C], and merging the same config twice repeats B and C.
            if (config != null)
            {
                if (config.Groups != null)
                {
                    if (Groups == null)
                        Groups = config.Groups;
                    else
                        Groups.AddRange(config.Groups);
                }
                if (config.Serializers != null)
                {
                    if (Serializers == null)
                        Serializers = config.Serializers;
                    else
                        Serializers.AddRange(config.Serializers);
                }
                // Parsers are handled before Encoders and Decoders here, but each list is merged
                // independently, so the order of these blocks does not change the result.
                if (config.Parsers != null)
                {
                    if (Parsers == null)
                        Parsers = config.Parsers;
                    else
                        Parsers.AddRange(config.Parsers);
                }
                if (config.Encoders != null)
                {
                    if (Encoders == null)
                        Encoders = config.Encoders;
                    else
                        Encoders.AddRange(config.Encoders);
                }
                if (config.Decoders != null)
                {
                    if (Decoders == null)
                        Decoders = config.Decoders;
                    else
                        Decoders.AddRange(config.Decoders);
                }
            }
        }
    }

    [DataContract(Name = "exempt")]
    public class ExemptServiceConfig : ServiceConfig
    {
        [DataMember(Name = "sites")]
        public List<ServiceExemptSite> ExemptSites { get; set; }

        public override void MergeWith(ServiceConfig c)
        {
            // The base lists are merged first. Sites are taken only when the incoming object is
            // itself an ExemptServiceConfig, so merging a plain ServiceConfig or null adds no
            // sites. A null own list again adopts the incoming list object rather than a copy.
            base.MergeWith(c);

            // see if we should merge the sites as well...
            var ec = c as ExemptServiceConfig;
            if (ec != null)
            {
                if (ec.ExemptSites != null)
                {
                    if (ExemptSites == null)
                        ExemptSites = ec.ExemptSites;
                    else
                        ExemptSites.AddRange(ec.ExemptSites);
                }
            }
        }
    }
}
