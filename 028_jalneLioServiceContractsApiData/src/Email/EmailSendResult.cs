/*
 * Result of an email send that adds nothing to ReplicationResult. Each constructor passes a server
 * id, plus an error text and type for failures, to the base.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using jalneLio.Service.Contracts.Api.Data.RmsExchangeProtocol;

namespace jalneLio.Service.Contracts.Api.Data.Email
{
	[DataContract(Name = "EmailSendResult")]
	public class EmailSendResult : ReplicationResult
	{
		public EmailSendResult() { }

		public EmailSendResult(Guid serverId)
			: base(serverId) { }

		/// <summary>
		/// errorType defaults to ReplicationErrorType.Unknown when the caller leaves it out.
		/// </summary>
		public EmailSendResult(
			Guid serverId,
			string errorText,
			ReplicationErrorType errorType = ReplicationErrorType.Unknown)
			: base(serverId, errorText, errorType) { }
	}
}
