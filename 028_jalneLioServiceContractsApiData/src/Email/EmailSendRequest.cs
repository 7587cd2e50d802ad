/*
 * Email send job with receiver, subject and body, built on the ReplicationRequest base type. The
 * fixed contract name keeps the wire name independent of the class name.
 */
using System.Runtime.Serialization;
using jalneLio.Common;
using jalneLio.Service.Contracts.Api.Data.RmsExchange.Replication;
using JetBrains.Annotations;

namespace jalneLio.Service.Contracts.Api.Data.Email
{
	[DataContract(Name = "EmailSendRequest")]
	public sealed class EmailSendRequest : ReplicationRequest
	{
		[DataMember(Name = "receiver", IsRequired = true)]
		public string Receiver { get; set; }

		[DataMember(Name = "subject", IsRequired = true)]
		public string Subject { get; set; }

		/// <summary>
        /// Тело сообщения. Может содержать HTML
        /// </summary>
		[DataMember(Name = "body", IsRequired = true)]
		public string Body { get; set; }

		/// <summary>
		/// Appends the receiver, the subject and the body, passed through TrimWithEllipsis with a
		/// limit of 200, to the base description.
		/// </summary>
		[Pure]
		public override string ToString() =>
			base.ToString()
			+ " Receiver:" + Receiver
			+ " Subject:" + Subject
			+ " Body:" + Body.TrimWithEllipsis(200);

		/// <summary>
		/// Same as ToString, but the body is left out.
		/// </summary>
		[Pure]
		public string ToShortString() =>
			base.ToString()
			+ " Receiver:" + Receiver
			+ " Subject:" + Subject;
	}
}
