/*
 * Outcome of an access request as a success flag and a message; both are required and set together
 * by the only constructor.
 */
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "grantAccessResult")]
    public sealed class GrantAccessResult
    {
        public GrantAccessResult(bool success, string message)
        {
            this.Success = success;
            this.Message = message;
        }

        [DataMember(Name = "success", IsRequired = true)]
        public bool Success { get; set; }

        [DataMember(Name = "message", IsRequired = true)]
        public string Message { get; set; }
    }
}
