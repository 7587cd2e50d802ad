/*
 * Serves as the generic base for transactions that reverse a money transaction on a certificate.
 * It takes the certificate and guest id from the parent transaction, and keeps the parent, which
 * is exported by id under the column name ParentTransaction.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public abstract class CancelMoneyCertificateTransaction<T> : MoneyCertificateTransaction, ICancelTransaction<T>
		where T : MoneyCertificateTransaction
	{
		protected CancelMoneyCertificateTransaction()
		{
		}

		/// <summary>
		/// The certificate and SpecificLoginInfoId come from the parent, not from the caller, so
		/// the reversal always targets the same certificate and guest as the original.
		/// </summary>
		protected CancelMoneyCertificateTransaction(Guid id, T parent, Organization organization, decimal sum, decimal? balanceBefore, 
			Guid? programId, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(id, parent.Certificate, parent.SpecificLoginInfoId, sum, balanceBefore, organization, createdOn, programId, terminalGroupId)
		{
			// Assigned again from the parent after the base constructor, so Certificate refers to
			// the parent's certificate object.
			Certificate = parent.Certificate;

			ParentTransaction = parent;
		}

		[CompanyExportReferenceById]
		[CompanyExportDbColumnName("ParentTransaction")]
		public virtual T ParentTransaction { get; protected set; }
	}
}
