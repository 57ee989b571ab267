/*
 * Pairs a result value with an optional message and a message type, so a method can return data
 * and a status together. IsValid is false only when MessageType is Error, so warnings still count
 * as valid. CreateEmptyErrorWrapper builds a failed result that carries default(T). The
 * parameterless constructor leaves every property at its default.
 */
using System.Xml.Serialization;


namespace Velroren.AvocetVM.Utilities
{
    public class ReturnValue<T>
    {
        public ReturnValue()
        { }

        public ReturnValue(T value)
        {
            MessageType = ReturnValueMessageType.None;
            Value = value;
        }

        public ReturnValue(T value, ReturnValueMessageType messageType, string message)
        {
            MessageType = messageType;
            Message = message;
            Value = value;
        }

        public T Value { get; set; }

        public string Message { get; set; }

        public ReturnValueMessageType MessageType { get; set; }

        /// <summary>
        /// XmlIgnore keeps this computed, get-only property out of XML output; it is worked out
        /// from MessageType again after deserializing.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return (MessageType != ReturnValueMessageType.Error); }
        }
    }

    public static class ReturnValue
    {
        public static ReturnValue<T> CreateEmptyErrorWrapper<T>(string errorMessage)
        {
            return new ReturnValue<T>(default(T), ReturnValueMessageType.Error, errorMessage);
        }
    }
}
