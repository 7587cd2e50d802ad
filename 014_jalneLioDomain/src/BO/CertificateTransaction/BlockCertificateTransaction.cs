/*
 * Records that a certificate was blocked. The constructor requires a reason, then sets Blocked as
 * the status and stores the block type and reason. These replace the status and reason that the
 * base copied from the certificate. The transaction type is fixed as BlockCertificate.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class BlockCertificateTransaction : BizOrApiCertificateTransaction
	{
		protected BlockCertificateTransaction()
		{
		}

		public BlockCertificateTransaction(Guid id, Certificate.Certificate certificate,
			CertificateBlockType blockType, string blockReason, Organization organization,
			DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null)
			: base(id : id, certificate : certificate, organization : organization, createdOn : createdOn, user : user, terminalGroupId : terminalGroupId)
		{
			// A null or empty reason throws, which happens after the base constructor has run but
			// before the status is changed.
			if (blockReason.IsNullOrEmpty())
				throw new ArgumentNullException(nameof(blockReason));

			// This replaces the certificate status copied by the base constructor, so the record
			// shows the state after the block.
			Status = CertificateStatus.Blocked;
			BlockType = blockType;
			BlockReason = blockReason;
		}

		/// <summary>
		/// The attribute marks BlockType as non-null for company export.
		/// </summary>
		[CompanyExportNotNull]
		public virtual CertificateBlockType BlockType { get; protected set; }

		public override TransactionType TransactionType => TransactionType.BlockCertificate;
	}
}
