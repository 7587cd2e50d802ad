/*
 * Turns an exception into a data-contract error payload holding its message and the short name of
 * its runtime type. For an ApiException it also holds its code, which is left out of the
 * serialized output when null.
 */
using System;
using jalneLio.Common.Exceptions;
using System.Runtime.Serialization;

namespace midaRex.Pos.Common
{
    [DataContract]
    public class ErrorMessage
    {
        public ErrorMessage(Exception exception)
        {
            Message = exception.Message;
            Exception = exception.GetType().Name;
            var ex = exception as ApiException;
            if (ex != null) Code = ex.Code;
        }

        [DataMember(Name = "message")]
        public string Message { get; set; }

        [DataMember(Name = "exception")]
        public string Exception { get; set; }

        [DataMember(Name = "code", IsRequired = false, EmitDefaultValue = false)]
        public string Code { get; set; }
    }
}
