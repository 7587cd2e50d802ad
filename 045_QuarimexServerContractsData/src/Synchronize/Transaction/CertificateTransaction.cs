/*
 * Abstract base for transactions tied to a certificate. It derives from LightweightTransaction
 * rather than Transaction, so it declares its own order, guest and terminal group ids, and it
 * meets IPosGuestLinkedEntity through its public nullable PosGuestId.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class CertificateTransaction : LightweightTransaction, IPosGuestLinkedEntity
	{
		protected CertificateTransaction(Guid id, DateTimeOffset createdOn, Guid certificateId)
			: base(id, createdOn)
		{
			CertificateId = certificateId;
		}

		protected CertificateTransaction()
		{
		}

		[DataMember(Name = "certificateId")]
		public Guid CertificateId { get; set; }

		[DataMember(Name = "orderId")]
		public Guid? OrderId { get; set; }

		/// <summary>
		/// Serialized as "guestId", not under the property name.
		/// </summary>
		[DataMember(Name = "guestId")]
		public Guid? MainServerGuestId { get; set; }

		[DataMember(Name = "posGuestId")]
		public Guid? PosGuestId { get; set; }

		[DataMember(Name = "terminalGroupId")]
		public Guid? TerminalGroupId { get; set; }
	}
}
