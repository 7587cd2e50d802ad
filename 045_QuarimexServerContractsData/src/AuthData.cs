/*
 * Request that carries a credential string and a UserSearchScope, and gets its correlation
 * tracking from BaseCorrelationIdRequest; CorrelationId is overridden here so that it is
 * serialized as a required member.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "authData")]
    public sealed class AuthData : BaseCorrelationIdRequest
    {
        public AuthData()
        { }

        /// <summary>
        /// Copies the correlation id only when a value is passed; with null, CorrelationId keeps
        /// the value the base class initializes it with.
        /// </summary>
        public AuthData(string credential, UserSearchScope searchScope, Guid? correlationId = null)
        {
            Credential = credential;
            SearchScope = searchScope;

            if (correlationId != null)
            {
                CorrelationId = correlationId.Value;
            }
        }

        [DataMember(Name = "credential")]
        public string Credential { get; set; }

        [DataMember(Name = "searchScope")]
        public UserSearchScope SearchScope { get; set; }

        /// <summary>
        /// An ID which is used to trace server-pos communication
        /// </summary>
        [DataMember(Name = "correlationId", IsRequired = true)]
        public override Guid CorrelationId { get; protected set; }
    }
}
