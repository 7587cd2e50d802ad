/*
 * Base result for replication-style calls: a server id plus error flag, text and type. The
 * three-argument constructor chains to the one-argument one for ServerId, then calls MarkAsError.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication
{
    [DataContract]
    public class ReplicationResult
    {
        public ReplicationResult() { }

        public ReplicationResult(Guid serverId) {
            ServerId = serverId;
        }

        public ReplicationResult(Guid serverId, string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown) : this(serverId)
        {
            MarkAsError(errorText, errorType);
        }

        /// <summary>Идентификатор сервера</summary>
        [DataMember(Name = "serverId")]
        public Guid ServerId { get; set; }

        [DataMember(Name = "isError", IsRequired = false)]
        public bool IsError { get; set; }

        [DataMember(Name = "errorText", IsRequired = false)]
        public string ErrorText { get; set; }

        /// <summary>Тип ошибки</summary>
        [DataMember(Name = "errorType")]
        public ReplicationErrorType ErrorType { get; set; }

        /// <summary>
        /// Sets the flag, type and text in one step; the type defaults to Unknown, and a second
        /// call overwrites the earlier error.
        /// </summary>
        public void MarkAsError(string errorText, ReplicationErrorType errorType = ReplicationErrorType.Unknown)
        {
            IsError = true;
            ErrorType = errorType;
            ErrorText = errorText;
        }
    }
}
