/*
 * Records that a block on a certificate was lifted. It links back to the block transaction it
 * cancels and stores the status that the caller chooses, not a fixed one. The transaction type is
 * CancelBlockCertificate.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class CancelBlockCertificateTransaction : BizOrApiCertificateTransaction, ICancelTransaction<BlockCertificateTransaction>
	{
		protected CancelBlockCertificateTransaction()
		{
		}

		public CancelBlockCertificateTransaction(Guid id, Certificate.Certificate certificate,
			BlockCertificateTransaction blockTransaction, CertificateStatus status,
			Organization organization, DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null)
			: base(id : id, certificate : certificate, organization : organization, createdOn : createdOn, user : user, terminalGroupId : terminalGroupId)
		{
			// A missing block transaction throws, so every cancel record has a parent to point to.
			ParentTransaction = blockTransaction ?? throw new ArgumentNullException(nameof(blockTransaction));
			// The caller supplies the status to restore; it overwrites the certificate status
			// copied in the base constructor.
			Status = status;
		}

		public virtual BlockCertificateTransaction ParentTransaction { get; protected set; }

		public override TransactionType TransactionType => TransactionType.CancelBlockCertificate;
	}
}
