/*
 * Registration outcome built on ReplicationResult, adding a free-text reason for a failed
 * registration.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Registration
{
    [DataContract]
    public class RegistrationResult : ReplicationResult
    {
        public RegistrationResult() { }

        public RegistrationResult(Guid serverId) : base(serverId)
        {
        }

        /// <summary>
        /// The base constructor marks the result as an error first, then the fail reason is stored;
        /// the reason may stay null.
        /// </summary>
        public RegistrationResult(Guid serverId, string errorText, string registrationFailReason = null, ReplicationErrorType errorType = ReplicationErrorType.Unknown)
            : base(serverId, errorText, errorType)
        {
            RegistrationFailReason = registrationFailReason;
        }

        [DataMember(Name = "registrationFailReason")]
        public string RegistrationFailReason { get; set; }

    }
}
