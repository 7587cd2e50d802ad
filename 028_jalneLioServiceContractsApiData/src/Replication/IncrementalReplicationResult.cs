/*
 * Replication result that also reports a required revision number.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Replication
{
    [DataContract]
    public class IncrementalReplicationResult : ReplicationResult
    {
        public IncrementalReplicationResult()
        {
        }

        /// <summary>
        /// Uses the base parameterless constructor, so ServerId stays Guid.Empty and IsError stays
        /// false.
        /// </summary>
        public IncrementalReplicationResult(long revision)
        {
            Revision = revision;
        }

        /// <summary>
        /// Error form: the base marks the result as an error, and Revision stays 0.
        /// </summary>
        public IncrementalReplicationResult(Guid serverId, string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown)
            : base(serverId, errorText, errorType)
        {
        }

        [DataMember(Name = "revision", IsRequired = true)]
        public long Revision { get; set; }
    }
}
