using System;

namespace jalneLio.Common.Exceptions
{
    /// <summary>
    /// Exception when an enum value is not supported
    /// </summary>
    /// <typeparam name="T">Any enum</typeparam>
    public sealed class UnexpectedEnumValueException<T> : System.Exception
    {
        /// <inheritdoc cref="UnexpectedEnumValueException{T}"/>
        public UnexpectedEnumValueException(T value) : base($"Enum {typeof(T).Name} value {value} is not supported")
        {
        }
    }
}
