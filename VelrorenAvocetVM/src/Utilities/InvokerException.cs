/*
 * Rebuilds a chain of exceptions from an ExceptionTransport, so that error details carried across
 * a call boundary can be thrown and printed locally. The public constructor copies the message,
 * stack trace, target site and original type from the transport. It then recurses into
 * InnerExceptionTransport, producing one InvokerException per level. ToString walks that chain and
 * prints it with the innermost exception first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace Velroren.AvocetVM.Utilities
{
    [Serializable]
    public class InvokerException : Exception
    {
        /// <summary>
        /// These public fields hide the inherited Exception members of the same names. Code holding
        /// an InvokerException reads the transported values, while code holding it as Exception
        /// sees the base properties. The base InnerException stays null because no inner exception
        /// is passed to base.
        /// </summary>
        [DataMember]
        public InvokerException InnerException;

        [DataMember]
        public string Message;

        [DataMember]
        public string StackTrace;

        [DataMember]
        public string TargetSite;

        [DataMember]
        public string OriginalExceptionType;

        /// <summary>
        /// Add custom data using this dictionary if it is needed
        /// </summary>
        [DataMember]
        private Dictionary<object, object> data;

        [DataMember]
        public override IDictionary Data
        {
            get
            {
                // The dictionary is created on first access, so Data never returns null.
                return data ?? (data = new Dictionary<object, object>());
            }
        }

        /// <summary>
        /// Keeping these constructors private leaves the transport-taking constructor as the only
        /// way to build one from outside; the SerializationInfo form serves deserialization.
        /// </summary>
        private InvokerException()
        {
        }
        private InvokerException(string message) : base(message)
        {
        }

        private InvokerException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        private InvokerException(string message, Exception innerException) : base(message, innerException)
        {
        }

        /// <summary>
        /// Constructor taking an exception transport to extract info from
        /// </summary>
        public InvokerException(ExceptionTransport transport)
            : base(transport.Message)
        {
            if (transport.InnerExceptionTransport != null)
            {
                // Recursion stops at the transport whose InnerExceptionTransport is null.
                this.InnerException = new InvokerException(transport.InnerExceptionTransport);
            }
            else
            {
                InnerException = null;
            }

            Message = transport.Message;
            StackTrace = transport.StackTrace;
            TargetSite = transport.TargetSite;
            OriginalExceptionType = transport.ExceptionType;
        }

        /// <summary>
        /// Custom method for converting to string
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            List<InvokerException> list = new List<InvokerException>();
            InvokerException ie = this;
            while (ie != null)
            {
                list.Add(ie);
                ie = ie.InnerException;
            }

            // Reversing puts the innermost exception first, so the text reads from root cause
            // outward. Each level adds its bracketed message, a newline, its stack trace and
            // another newline.
            list.Reverse();
            foreach (InvokerException i in list)
            {
                sb.Append("[" + i.Message + "]");
                sb.Append(Environment.NewLine);
                sb.Append(i.StackTrace);
                sb.Append(Environment.NewLine);
            }

            return sb.ToString();
        }
    }
}
