using System.Collections.Generic;
using System.Runtime.Serialization;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.BusinessInvoker 
{
    /// <summary>
    /// The request object
    /// </summary>
    [System.Serializable]
    [DataContract]
    [KnownType("GetKnownTypes")]
	public class InvokerObject 
	{

        /// <summary>
        /// Captures the state of the Client
        /// </summary>
        [DataMember]
        public InvokerContext InvokerContext { get; set; }

        /// <summary>
        /// The parameters
        /// </summary>
        [DataMember]
        public List<InvokerParameter> Params { get; set; }

        /// <summary>
        /// Supplies the known types used by data contract serialization.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<System.Type> GetKnownTypes()
        {
            // Named in the KnownType attribute on this class. It uses the same shared provider as
            // InvokerReturn, so the request and the reply accept the same set of types.
            return KnownTypesProvider.GetKnownTypes();
        }

	}
}
