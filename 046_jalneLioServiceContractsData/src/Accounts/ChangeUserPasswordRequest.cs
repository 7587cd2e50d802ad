/*
 * Carries the email of the account whose password change is requested, plus an optional request
 * id; ToString renders both on one line.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    [DataContract]
    public class ChangeUserPasswordRequest
    {
        public ChangeUserPasswordRequest(string email)
        {
            Email = email;
        }

        public ChangeUserPasswordRequest(string email, Guid requestId)
            : this(email)
        {
            RequestId = requestId;
        }

        /// <summary>
        /// Nullable although IsRequired: the member must be present in serialized data, but its
        /// value may be null, as the one-argument constructor leaves it.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid? RequestId { get; set; }

        [DataMember(IsRequired = true)]
        public string Email { get; set; }

        public override string ToString()
        {
            return $"id:{RequestId}, email:{Email}";
        }
    }
}
