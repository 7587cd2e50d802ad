/*
 * Exception type for failures in the data access layer, built on DomainException. Its constructors
 * combine a technical message with, in various subsets, an end-user message, an inner exception, a
 * log level and a Type naming the data involved. The Type is stored in DataType and survives
 * binary serialization. GetObjectData writes it under the key "DataType", and the protected
 * serialization constructor reads it back under the same key.
 */
using System;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Hibernate.Exceptions
{
    [Serializable]
    public class DataAccessException : DomainException
    {
        #region Конструкторы

        public DataAccessException ()
        {
        }

        public DataAccessException (string message) : base (message)
        {
        }
        
        /// <summary>
        /// Only this overload assigns LogLevel. It takes no inner exception or end-user message,
        /// and every other constructor leaves LogLevel as the base class sets it.
        /// </summary>
        public DataAccessException(string message, ApiExceptionLogLevel logLevel) : base(message)
        {
            LogLevel = logLevel;
        }

        public DataAccessException (string message, Exception innerException) : base (message, innerException)
        {
        }

        public DataAccessException (string message, string endUserMessage) : base (message, endUserMessage)
        {
        }

        public DataAccessException (string message, string endUserMessage, Exception innerException) : base (message, endUserMessage, innerException)
        {
        }

        /// <summary>
        /// The overloads that take a Type record it in DataType. Those without one leave DataType
        /// null.
        /// </summary>
        public DataAccessException (string message, Type dataType) : base (message)
        {
            DataType = dataType;
        }

        public DataAccessException (string message, Type dataType, Exception innerException) : base (message, innerException)
        {
            DataType = dataType;
        }

        public DataAccessException (string message, string endUserMessage, Type dataType) : base (message, endUserMessage)
        {
            DataType = dataType;
        }

        public DataAccessException (string message, string endUserMessage, Type dataType, Exception innerException) : base (message, endUserMessage, innerException)
        {
            DataType = dataType;
        }

        /// <summary>
        /// Rebuilds the exception during deserialization. The "DataType" key must match the one
        /// written in GetObjectData, and the as-cast yields null if the stored value is not a Type.
        /// </summary>
        protected DataAccessException (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base (info, context)
        {
            DataType = info.GetValue ("DataType", typeof(Type)) as Type;
        }

        #endregion

        #region Поля и свойства

        private Type dataType;
        /// <summary>
        /// The setter is protected, so only this class and subclasses can change the recorded type
        /// after construction.
        /// </summary>
        public Type DataType
        {
            get
            {
                return this.dataType;
            }
            protected set
            {
                this.dataType = value;
            }
        }

        #endregion

        #region Методы

        [System.Security.Permissions.SecurityPermission (System.Security.Permissions.SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData (System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Base state is serialized first, then the DataType entry is added alongside it so the
            // serialization constructor can find it.
            base.GetObjectData (info, context);
            info.AddValue ("DataType", this.DataType);
        }
        #endregion
    }
}
