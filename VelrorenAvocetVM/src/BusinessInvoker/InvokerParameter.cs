/*
 * Holds three name strings and an object array of arguments as a serializable data contract. The
 * serializer learns which runtime types Parms may hold from GetKnownTypes. The parameterless
 * constructor leaves every member null.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.BusinessInvoker
{
    [System.Serializable]
    [DataContract]
	[KnownType("GetKnownTypes")]
    public class InvokerParameter
    {
        public InvokerParameter()
        {
        }

        public InvokerParameter(string Assembly, string TypeToInvoke, string MethodToInvoke, params object[] parms)
        {
            this.Assembly = Assembly;
            this.TypeToInvoke = TypeToInvoke;
            this.MethodToInvoke = MethodToInvoke;
            this.Parms = parms;
		}

		public InvokerParameter(string Assembly, string TypeToInvoke, string MethodToInvoke)
		{
			this.Assembly = Assembly;
			this.TypeToInvoke = TypeToInvoke;
			this.MethodToInvoke = MethodToInvoke;
			// Parms gets an empty array, not null. A call with exactly three strings binds to this
			// overload rather than to the params one.
			this.Parms = new object[] { };
		}

        [DataMember]
        public string Assembly { get; set; }
        [DataMember]
        public string TypeToInvoke { get; set; }
        [DataMember]
        public string MethodToInvoke { get; set; }
        [DataMember]
        public object[] Parms { get; set; }


        public static List<InvokerParameter> GetNewList(InvokerParameter ip)
        {
            return new List<InvokerParameter>() {ip};
        }
		/// <summary>
		/// The KnownType attribute names this method, so the data contract serializer calls it when
		/// building the contract.
		/// </summary>
		public static IEnumerable<System.Type> GetKnownTypes()
		{
			return KnownTypesProvider.GetKnownTypes();
		}
    }
}
