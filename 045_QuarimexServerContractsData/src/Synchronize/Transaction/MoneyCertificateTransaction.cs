/*
 * Adds a money amount, an optional balance before the operation and an optional program id to a
 * certificate transaction; the protected constructor sets all three.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class MoneyCertificateTransaction : CertificateTransaction
	{
		protected MoneyCertificateTransaction(Guid id, DateTimeOffset createdOn, Guid certificateId, decimal sum, decimal? balanceBefore, Guid? programId)
			: base(id, createdOn, certificateId)
		{
			Sum = sum;
			BalanceBefore = balanceBefore;
			ProgramId = programId;
		}

		protected MoneyCertificateTransaction()
		{
		}

		[DataMember(Name = "sum")]
		public decimal Sum { get; set; }

		/// <summary>
		/// Null when no prior balance was supplied.
		/// </summary>
		[DataMember(Name = "balanceBefore")]
		public decimal? BalanceBefore { get; set; }

		[DataMember(Name = "programId")]
		public Guid? ProgramId { get; set; }
	}
}
