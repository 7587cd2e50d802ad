/*
 * A warning with a message and a code taken from the name of any enum value.
 */
namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "warningInfo")]
    public class WarningInfo
    {
        public WarningInfo()
        {
        }

        public WarningInfo(string message, Enum errorCode)
        {
            this.Message = message;
            // Format F gives the member name, comma-joined names if the value combines members,
            // and otherwise the number; a null errorCode throws.
            this.Code = errorCode.ToString("F");
        }

        /// <summary>
        /// warning message text.
        /// </summary>
        [DataMember(Name = "message")]
        public string Message { get; set; }

        /// <summary>
        ///  message (warning) code.
        /// </summary>
        [DataMember(Name = "code")]
        public string Code { get; set; }
    }
}
