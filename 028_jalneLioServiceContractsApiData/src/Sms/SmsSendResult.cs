/*
 * Result for an SMS send with no members of its own; its three constructors pass straight to
 * ReplicationResult, and the last one marks an error.
 */
using System;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Sms
{
    public class SmsSendResult : ReplicationResult
    {
        public SmsSendResult()
        {
        }

        public SmsSendResult(Guid serverId) : base(serverId)
        {
        }

        public SmsSendResult(Guid serverId, string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown)
            : base(serverId, errorText, errorType)
        {
        }
    }
}
