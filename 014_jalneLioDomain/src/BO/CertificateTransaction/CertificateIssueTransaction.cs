/*
 * Records that a certificate was issued. The initiating organization is always the certificate's
 * emitent, and the status is set to New whatever the certificate's current status is.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class CertificateIssueTransaction : BizOrApiCertificateTransaction
	{
		protected CertificateIssueTransaction()
		{
		}

		/// <summary>
		/// The emitent is read from the certificate while the base call is being built, before the
		/// base null check on certificate runs.
		/// </summary>
		public CertificateIssueTransaction(Guid id, Certificate.Certificate certificate,
			IBizUserOrApiClient user = null, DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
			: base(id : id, certificate : certificate, organization : certificate.Emitent, createdOn : createdOn, user : user, terminalGroupId : terminalGroupId)
		{
			Status = CertificateStatus.New;
		}

		public override TransactionType TransactionType => TransactionType.IssueCertificate;
	}
}
