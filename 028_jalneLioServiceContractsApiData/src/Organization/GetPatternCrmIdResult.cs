/*
 * Reply to a pattern CRM id lookup in the replication exchange, holding either the found id or,
 * through the base class, an error text and error type.
 */
using System;
using System.Runtime.Serialization;

using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class GetPatternCrmIdResult : ReplicationResult
    {
        /// <summary>
        /// Leaves PatternCrmId null.
        /// </summary>
        public GetPatternCrmIdResult()
        {
        }

        public GetPatternCrmIdResult(Guid serverId, string patternCrmId) : base(serverId)
        {
            PatternCrmId = patternCrmId;
        }

        /// <summary>
        /// A call like (serverId, "text") binds to the success constructor, because C# prefers it
        /// over one that needs a default argument; name errorText to reach this one.
        /// </summary>
        public GetPatternCrmIdResult(Guid serverId, string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown) : base(serverId, errorText, errorType)
        {
        }

        [DataMember(Name = "patternCrmId")]
        public string PatternCrmId { get; private set; }
    }
}
