/*
 * Base for certificate transactions that carry a money amount, the balance before the operation
 * and an optional program id.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class MoneyCertificateTransaction : CertificateTransaction
	{
		protected MoneyCertificateTransaction()
		{
		}

		/// <summary>
		/// Passes id, time and certificate id to CertificateTransaction and keeps the money fields
		/// here; BalanceBefore and ProgramId may be null.
		/// </summary>
		protected MoneyCertificateTransaction(Guid id, DateTimeOffset createdOn, Guid certificateId, decimal sum, decimal? balanceBefore, Guid? programId) : base(id, createdOn, certificateId)
		{
			Sum = sum;
			BalanceBefore = balanceBefore;
            ProgramId = programId;
		}

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		[DataMember(Name = "balanceBefore")]
		public decimal? BalanceBefore { get; set; }

        [DataMember(Name = "programId")]
        public Guid? ProgramId { get; set; }
	}
}
