using System;
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Common.Exceptions;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Детали ошибки в активаторе скидок
    /// </summary>
    [DataContract( Name = "warningInfo" )]
    public class WarningInfo
    {
        /// <summary>
        /// Без описания
        /// </summary>
        public WarningInfo()
        {
            
        }

        /// <summary>
        /// Детали ошибки
        /// </summary>
        public WarningInfo(string message, Enum code, ErrorCodes errorCode)
        {
            // No null check is made here, so a null message is stored as is.
            this.Message = message;
            // "F" formats the enum by name and, for a combination of flags, as a comma-separated
            // list of names; a null code throws here.
            this.Code = code.ToString("F");
            // The general code is converted to a string through EnumUtils.GetErrorCode, so
            // ErrorCode holds whatever text that helper returns.
            this.ErrorCode = EnumUtils.GetErrorCode(errorCode);
        }

        /// <summary>
        /// Информационное сообщение
        /// </summary>
        [DataMember( Name = "message" )]
        public string Message { get;  set; }

        /// <summary>
        /// Код ошибки
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }

        /// <summary>
        /// Код ошибки общего плана
        /// </summary>
        [DataMember(Name = "errorCode")]
        public string ErrorCode { get; set; }

    }

}
