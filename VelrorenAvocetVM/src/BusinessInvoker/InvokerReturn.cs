using System;
using System.Collections.Generic;
using System.Xml.Serialization;

using System.Runtime.Serialization;
using Newtonsoft.Json;
using Velroren.AvocetVM.Data;
using Velroren.AvocetVM.ItemCore;
using Velroren.AvocetVM.Security;
using Velroren.AvocetVM.Navigation;
using Velroren.AvocetVM.Utilities;

namespace Velroren.AvocetVM.BusinessInvoker 
{
    /// <summary>
    /// The object sent back from the service
    /// </summary>
    [Serializable]
    [DataContract]
    [KnownType("GetKnownTypes")]
    public class InvokerReturn
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public InvokerReturn()
        {
            // Both flags are set explicitly to false. A reply built this way reports neither an
            // error nor a cancellation until the server sets one.
            WasExceptionThrown = false;
            Cancelled = false;
        }

        /// <summary>
        /// Ctor that copies the invoked assembly, type and method from the parameter
        /// </summary>
        /// <param name="ip"></param>
        public InvokerReturn(InvokerParameter ip)
        {
            // Copies the call target so the reply names the assembly, type and method it answers.
            // The flags keep their bool default of false, and ReturnValue stays null.
            Assembly       = ip.Assembly;
            TypeInvoked    = ip.TypeToInvoke;
            MethodInvoked  = ip.MethodToInvoke;
        }

        /// <summary>
        /// Cancelled
        /// </summary>
        [DataMember]
        public bool Cancelled { get; set; }

        /// <summary>
        /// WasExceptionThrown
        /// </summary>
        [DataMember]
        public bool WasExceptionThrown { get; set; }

        /// <summary>
        /// ExceptionTransport
        /// </summary>
        [DataMember]
        public ExceptionTransport ExceptionTransport { get; set; }

        /// <summary>
        /// Assembly
        /// </summary>
        [DataMember]
        public string Assembly { get; set; }

        /// <summary>
        /// TypeInvoked
        /// </summary>
        [DataMember]
        public string TypeInvoked { get; set; }

        /// <summary>
        /// MethodInvoked
        /// </summary>
        [DataMember]
        public string MethodInvoked { get; set; }

        /// <summary>
        /// ReturnValue
        /// </summary>
        [XmlElement(Type = typeof(sbyte))]
        [XmlElement(Type = typeof(sbyte[]))]
        [XmlElement(Type = typeof(bool))]
        [XmlElement(Type = typeof(bool[]))]
        [XmlElement(Type = typeof(DateTime))]
        [XmlElement(Type = typeof(DateTime[]))]
        [XmlElement(Type = typeof(decimal))]
        [XmlElement(Type = typeof(decimal[]))]
        [XmlElement(Type = typeof(double))]
        [XmlElement(Type = typeof(double[]))]
        [XmlElement(Type = typeof(float))]
        [XmlElement(Type = typeof(float[]))]
        [XmlElement(Type = typeof(int))]
        [XmlElement(Type = typeof(int[]))]
        [XmlElement(Type = typeof(long))]
        [XmlElement(Type = typeof(long[]))]
        [XmlElement(Type = typeof(short))]
        [XmlElement(Type = typeof(short[]))]
        [XmlElement(Type = typeof(byte))]
        [XmlElement(Type = typeof(byte[]))]
        [XmlElement(Type = typeof(uint))]
        [XmlElement(Type = typeof(uint[]))]
        [XmlElement(Type = typeof(ulong))]
        [XmlElement(Type = typeof(ulong[]))]
        [XmlElement(Type = typeof(ushort))]
        [XmlElement(Type = typeof(ushort[]))]
        [XmlElement(Type = typeof(string))]
        [XmlElement(Type = typeof(string[]))]
        [XmlElement(Type = typeof(Version))]
        [XmlElement(Type = typeof(Version[]))]
        [XmlElement(Type = typeof(NameValuePair))]
        [XmlElement(Type = typeof(List<NameValuePair>))]
        [XmlElement(Type = typeof(FilterEntry))]
        [XmlElement(Type = typeof(FilterEntry[]))]
        [XmlElement(Type = typeof(StringPair))]
        [XmlElement(Type = typeof(StringPair[]))]
        [XmlElement(Type = typeof(ListBoxEntry))]
        [XmlElement(Type = typeof(List<ListBoxEntry>))]
        [XmlElement(Type = typeof(VmAuthHeader))]
        [XmlElement(Type = typeof(Item))]
        [XmlElement(Type = typeof(List<Item>))]
        [XmlElement(Type = typeof(ItemLink))]
        [XmlElement(Type = typeof(List<ItemLink>))]
        [XmlElement(Type = typeof(ItemProperty), ElementName = "ItemProperty")]
        [XmlElement(Type = typeof(DatedObject))]
        [XmlElement(Type = typeof(List<DatedObject>))]
        [XmlElement(Type = typeof(ItemNavDefinition))]
        [XmlElement(Type = typeof(ItemNavDefinition[]))]
        [XmlElement(Type = typeof(ItemNavLinkProp))]
        [XmlElement(Type = typeof(ItemNavLinkProp[]))]
        [XmlElement(Type = typeof(ItemNavProp))]
        [XmlElement(Type = typeof(ItemNavProp[]))]
        [XmlElement(Type = typeof(ItemNavPropertyProp))]
        [XmlElement(Type = typeof(ItemNavPropertyProp[]))]
        [XmlElement(Type = typeof(NotifyAndErrorsBase))]
        [XmlElement(Type = typeof(ErrorInfo))]
        [XmlElement(Type = typeof(List<ErrorInfo>))]
        [DataMember]
        public object ReturnValue { get; set; }


        /// <summary>
        /// Utility that returns true of one or more InvokerReturns contains an error.
        /// </summary>
        /// <param name="invokerReturns"></param>
        /// <returns></returns>
        public static bool HasErrors(IEnumerable<InvokerReturn> invokerReturns)
        {
            bool rv = false;
            // Stops at the first reply whose WasExceptionThrown is true. An empty sequence yields
            // false. Only the flag is checked, so a reply flagged with a null ExceptionTransport
            // still counts as an error.
            foreach(InvokerReturn ir in invokerReturns)
            {
                if (ir.WasExceptionThrown)
                {
                    rv = true;
                    break;
                }
            }

            return rv;
        }


        /// <summary>
        /// Utility that bundles exceptions in one or more InvokerReturns
        /// to a List of Exceptions.
        /// </summary>
        /// <param name="invokerReturns"></param>
        /// <returns></returns>
        public static List<Exception> GetExceptions(IEnumerable<InvokerReturn> invokerReturns)
        {
            // Returns an empty list, not null, when the input is null or holds no errors, so
            // callers can check Count directly.
            List<Exception> rv = new List<Exception>();
            if (invokerReturns != null)
            {
                foreach (InvokerReturn ir in invokerReturns)
                {
                    // Null replies are skipped. So are flagged replies whose ExceptionTransport is
                    // null, which means this list can be shorter than the number of replies
                    // HasErrors would treat as failed.
                    if (ir != null && ir.WasExceptionThrown && ir.ExceptionTransport != null)
                        rv.Add(new InvokerException(ir.ExceptionTransport));
                }
            }

            return rv;
        }
        
        /// <summary>
        /// Throws an InvokerException if WasExceptionThrown is true
        /// </summary>
        /// <param name="invokerReturn"></param>
        /// <returns></returns>
        private static bool _ThrowErrors(InvokerReturn invokerReturn)
        {
            // The result is always true when the method returns. A failure is reported only by the
            // thrown InvokerException, never by a false value.
            bool rv = true;
            if (invokerReturn.WasExceptionThrown)
                throw new InvokerException(invokerReturn.ExceptionTransport);
            return rv;
        }

        /// <summary>
        /// Throws an exception if the BLL call failed.
        /// </summary>
        /// <param name="invokerReturn"></param>
        /// <returns></returns>
        public static bool ThrowErrors(InvokerReturn invokerReturn)
        {
            // Public entry point for a single reply. It returns true or throws.
            return _ThrowErrors(invokerReturn);
        }

        /// <summary>
        /// Iterates the InvokerReturns and looks for an exception element. If an exception is found throws an InvokerException.
        /// If InvokerReturns is null an InvokerReturnMissingException is thrown.
        /// </summary>
        /// <param name="invokerReturns"></param>
        /// <returns></returns>
        public static bool ThrowErrors(ICollection<InvokerReturn> invokerReturns)
        {
            // Starts at true so that, when no reply throws, the result stays true.
            bool rv = true;

            // A null or empty collection counts as a missing reply and throws, rather than being
            // treated as success.
            if (invokerReturns == null || invokerReturns.Count == 0)
                throw new InvokerReturnMissingException();
            
            foreach (InvokerReturn invoker in invokerReturns)
            {
                // Replies are checked in enumeration order, and the first flagged one throws.
                // Replies after it are never inspected, so only one error surfaces even if several
                // failed.
                rv &= _ThrowErrors(invoker);
            }

            return rv;
        }

        /// <summary>
        /// Supplies the known types used by data contract serialization.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<Type> GetKnownTypes()
        {
            // Named in the KnownType attribute above. It hands the shared provider's list to data
            // contract serialization so that the object-typed ReturnValue can carry those types.
            return KnownTypesProvider.GetKnownTypes();
        }

    }
}
