/*
 * Carries the caller's identity, session and authentication details as a data contract. Every
 * property is a DataMember under its own name, and the class itself holds no logic or validation.
 */
using System;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Security
{
    [Serializable]
    [DataContract]
    public class VmAuthHeader
    {
        [DataMember]
        public string UserId { get; set; }

        [DataMember]
        public string ServerSessionId { get; set; }

        [DataMember]
        public string CallId { get; set; }

        [DataMember]
        public string CallerId { get; set; }

        [DataMember]
        public string CallerAuth { get; set; }

        [DataMember]
        public string CallerAuthPrime { get; set; }

        [DataMember]
        public string CallerAuthAlgorithm { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string UserItemId { get; set; }

        [DataMember]
        public string UserProfileCode { get; set; }

        [DataMember]
        public string AuthenticationType { get; set; }

        /// <summary>
        /// When a serialized header omits a flag, it keeps the bool default of false.
        /// </summary>
        [DataMember]
        public bool IsInsecure { get; set; }

        [DataMember]
        public bool IsVerified { get; set; }

        [DataMember]
        public bool IsUserReadOnly { get; set; }

        [DataMember]
        public bool IsLoginReadOnly { get; set; }

        /// <summary>
        /// Kept as a string, and no format is enforced here.
        /// </summary>
        [DataMember]
        public string TimeStamp { get; set; }

        [DataMember]
        public string AppId { get; set; }
    }
}
