/*
 * Domain exception for data-access failures. Besides the message, end-user message and inner
 * exception forwarded to DomainException, it can carry the CLR Type of the data involved. The type
 * survives serialization because GetObjectData writes it under the key DataType and the protected
 * serialization constructor reads the same key back.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Hibernate.Exceptions
{
    [Serializable]
    public class DataAccessException : DomainException
    {
        /// <summary>
        /// Stays null unless one of the constructors that take a Type sets it.
        /// </summary>
        private Type dataType;

        public Type DataType
        {
            get => dataType;
            protected set => dataType = value;
        }

        public DataAccessException()
        {
        }

        public DataAccessException(string message)
                : base(message)
        {
        }

        public DataAccessException(string message, Exception innerException)
                : base(message, innerException)
        {
        }

        public DataAccessException(string message, string endUserMessage)
                : base(message, endUserMessage)
        {
        }

        public DataAccessException(string message, string endUserMessage, Exception innerException)
                : base(message, endUserMessage, innerException)
        {
        }

        public DataAccessException(string message, Type dataType) : base(message)
        {
            DataType = dataType;
        }

        public DataAccessException(string message, Type dataType, Exception innerException) : base(message, innerException)
        {
            DataType = dataType;
        }

        public DataAccessException(string message, string endUserMessage, Type dataType) : base(message, endUserMessage)
        {
            DataType = dataType;
        }

        public DataAccessException(string message, string endUserMessage, Type dataType, Exception innerException) : base(message, endUserMessage, innerException)
        {
            DataType = dataType;
        }

        protected DataAccessException(SerializationInfo info, StreamingContext context)
                : base(info, context)
        {
            // The as cast leaves DataType null when the stored value is null or not a Type. A
            // stream without this key makes GetValue throw SerializationException, so the key has
            // to match GetObjectData.
            DataType = info.GetValue("DataType", typeof(Type)) as Type;
        }

        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Demand,
                                                        SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base data is written first, so the DomainException state is stored alongside
            // DataType.
            base.GetObjectData(info, context);
            info.AddValue("DataType", DataType);
        }
    }
}
