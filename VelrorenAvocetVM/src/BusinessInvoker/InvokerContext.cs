using System;
using System.Runtime.Serialization;

using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.BusinessInvoker
{
    /// <summary>
    /// Capture the state of the VM client to send to remote server. This information is used
    /// when the remote BLL/DAO needs to locate a DB or extend.
    /// </summary>
    [Serializable]
    [DataContract]
    public class InvokerContext
    {
        /// <summary>
        /// App id
        /// </summary>
        [DataMember] public string AppId { get; set; }

        /// <summary>
        /// The client type 
        /// </summary>
        [DataMember] public ClientTypeEnum ClientType { get; set; }

        /// <summary>
        /// The serialization type
        /// </summary>
        [DataMember] public SerializationTypeEnum SerializationType { get; set; }

        /// <summary>
        /// The request serialization type
        /// </summary>
        [DataMember] public SerializationTypeEnum RequestSerializationType { get; set; }

        /// <summary>
        /// The current culture
        /// </summary>
        [DataMember] public string CurrentCulture { get; set; }


        /// <summary>
        /// The item cache definition version
        /// </summary>
        [DataMember] public string ItemCacheDefinitionVersion { get; set; }

        /// <summary>
        /// The current authentication header
        /// </summary>
        [DataMember] public VmAuthHeader AuthHeader { get; set; }

        /// <summary>
        /// Security profile cache id
        /// </summary>
        [DataMember] public string SecurityProfileCacheId { get; set; }
        /// <summary>
        /// Builds a context from the current static client configuration and thread culture.
        /// SerializationType, RequestSerializationType and AuthHeader are not set here and stay at
        /// their defaults until the caller assigns them.
        /// </summary>
        public static InvokerContext CreateFromCurrentState()
        {
            var ic = new InvokerContext();
            ic.AppId = DataConfig.AppId;
            ic.ClientType = DataConfig.ClientType;
            ic.CurrentCulture = Utilities.ThreadUtils.CurrentCulture.Name;
            ic.ItemCacheDefinitionVersion = ItemTypeDefCache.ItemCacheVer;
            // A null cache id is skipped, so the property keeps its default of null. Any other
            // value is copied as is.
            if (DataConfig.SecurityProfileCacheId != null)
                ic.SecurityProfileCacheId = DataConfig.SecurityProfileCacheId;
            return ic;
        }
    }
}
