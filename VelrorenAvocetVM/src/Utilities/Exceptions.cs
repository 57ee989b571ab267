/*
 * Exception types for application errors, plus two plain data shapes that copy an exception chain
 * into serializable form. The ExceptionTransport constructor walks the InnerException chain
 * recursively. At each level it copies the message, stack trace, help link, source, target site,
 * type name and Data entries, so the chain can be sent and read back as text through
 * GetMessageStack or ToString. ExceptionSerializable copies only the message chain, through its
 * implicit conversion from Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Velroren.AvocetVM.Utilities
{
    /// <summary>
    /// This is to be thrown whenever a situation that would otherwise cause an unhandled exception is
    /// detected by the business layer.
    /// </summary>
    [DataContract]
    public class AppLogicException : Exception
    {
        public AppLogicException(string message)
            : base(message)
        {
        }

        public AppLogicException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Offers the same two constructors as AppLogicException: a message, and a message with an
    /// inner exception.
    /// </summary>
    [DataContract]
    public class TypeConfigurationException : Exception
    {
        public TypeConfigurationException(string message)
            : base(message)
        {
        }

        public TypeConfigurationException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    [DataContract]
    public class AppConfigException : Exception
    {
        public AppConfigException(string message)
            : base(message)
        {
        }

        public AppConfigException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
    

    [Serializable]
    [Obsolete]
    internal class ExceptionSerializable
    {
        public string Message;
        public ExceptionSerializable InnerException;
        public string HelpLink;
        public string StackTrace;
        public string TargetSite;
        public string Source;

        public ExceptionSerializable()
        {
        }

        /// <summary>
        /// Copies only Message and the inner chain; the other public fields stay null unless
        /// assigned later.
        /// </summary>
        public ExceptionSerializable(Exception ex)
        {
            if (ex != null)
            {
                this.Message = ex.Message;
                // The explicit cast runs the implicit operator below, which calls this constructor
                // again, so the whole inner chain is converted.
                this.InnerException = (ExceptionSerializable)ex.InnerException;
            }
        }

        public static implicit operator ExceptionSerializable(Exception ex)
        {
            return new ExceptionSerializable(ex);
        }

        public string MessageStack
        {
            get
            {
                // Lists the messages outermost first, each followed by a carriage return.
                string message = Message + "\r";
                for (ExceptionSerializable e = InnerException; e != null; e = e.InnerException)
                {
                    message += e.Message + "\r";
                }

                return message;
            }
        }

        public override string ToString()
        {
            // Collects all messages first and then all stack traces, each in chain order and each
            // ended by a carriage return.
            string message = Message + "\r";
            string ret = StackTrace + "\r";
            for (ExceptionSerializable e = InnerException; e != null; e = e.InnerException)
            {
                message += e.Message + "\r";
                ret += e.StackTrace + "\r";
            }

            return message + ret;
        }
    }

    [Serializable]
    [DataContract]
    public class ExceptionTransport
    {

        [DataMember]
        public string Message { get; set; }

        [DataMember]
        public ExceptionTransport InnerExceptionTransport { get; set; }

        [DataMember]
        public string HelpLink { get; set; }

        [DataMember]
        public string StackTrace { get; set; }

        [DataMember]
        public string TargetSite { get; set; }

        [DataMember]
        public string Source { get; set; }

        [DataMember]
        public int HResult { get; set; }

        [DataMember]
        public string ExceptionType { get; set; }

        [DataMember]
        public System.Collections.Generic.List<NameValuePair> Data { get; set; }

        /// <summary>
        /// Don't allow the default constructor in order to preserve all inner
        /// exceptions.
        /// </summary>
        ExceptionTransport()
        {
        }
        /// <summary>
        /// A null exception leaves every property at its default.
        /// </summary>
        public ExceptionTransport(Exception ex)
        {
            if (ex != null)
            {
                Message = ex.Message;

                // make sure that the inner exceptions are handled.
                if (ex.InnerException != null)
                {
                    // The recursion gives the transport the same depth as the inner exception
                    // chain.
                    InnerExceptionTransport = new ExceptionTransport(ex.InnerException);
                }
                else
                {
                    InnerExceptionTransport = null;
                }

                StackTrace = ex.StackTrace;
                HelpLink = ex.HelpLink;
                Source = ex.Source;
                if(ex.TargetSite != null)
                {
                    TargetSite = ex.TargetSite.ToString();
                }

                // Each Data entry becomes a NameValuePair with its key turned to text. The list is
                // created only on the first entry, so Data stays null when the exception has none.
                if (ex.Data != null)
                {
                    foreach (System.Collections.DictionaryEntry dictItem in ex.Data)
                    {
                        NameValuePair pair = new NameValuePair(dictItem.Key.ToString(), dictItem.Value);
                        if (Data == null)
                        {
                            Data = new System.Collections.Generic.List<NameValuePair>();
                        }
                        Data.Add(pair);
                    }
                }

                // Records the namespace-qualified runtime type, which may be a subclass of the
                // type the catch block named.
                ExceptionType = ex.GetType().ToString();
            }
        }



        /// <summary>
        /// Lists the same outer-to-inner messages as the first half of ToString, but separated by
        /// the environment newline.
        /// </summary>
        public string GetMessageStack()
        {
            string messageStack = Message + System.Environment.NewLine;
            for (ExceptionTransport e = InnerExceptionTransport; e != null; e = e.InnerExceptionTransport)
            {
                messageStack += e.Message + System.Environment.NewLine;
            }

            return messageStack;
        }

        public override string ToString()
        {
            string message = Message + "\r";
            string stackTrace = StackTrace + "\r";
            for (ExceptionTransport e = InnerExceptionTransport; e != null; e = e.InnerExceptionTransport)
            {
                message += e.Message + "\r";
                stackTrace += e.StackTrace + "\r";
            }
            return message + stackTrace;
        }
    }
}
