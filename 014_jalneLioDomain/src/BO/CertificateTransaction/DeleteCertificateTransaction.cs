/*
 * Records that a certificate was deleted. No initiating organization is passed, so Organization is
 * null, and the user and terminal group are handled by the shared base.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class DeleteCertificateTransaction : BizOrApiCertificateTransaction
	{
		protected DeleteCertificateTransaction()
		{
		}

		public DeleteCertificateTransaction(Guid id, Certificate.Certificate certificate,
			DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null)
			: base(id : id, certificate : certificate, organization : null, createdOn : createdOn, user : user, terminalGroupId : terminalGroupId)
		{
		}

		public override TransactionType TransactionType => TransactionType.DeleteCertificate;
	}
}
