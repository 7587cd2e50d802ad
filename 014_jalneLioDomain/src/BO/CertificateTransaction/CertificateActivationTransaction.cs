/*
 * Records that a certificate was activated, optionally for a given guest. A guest is accepted only
 * if the certificate has no owner or is already owned by that guest. The status is set to
 * Activated.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class CertificateActivationTransaction : BizOrApiCertificateTransaction
	{
		protected CertificateActivationTransaction()
		{
		}

		public CertificateActivationTransaction(Guid id, Certificate.Certificate certificate, Organization organization, SpecificLoginInfo guest = null,
			DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null) 
			: base(id, certificate, organization, createdOn, user, terminalGroupId)
		{
			// With no guest, CertificateGuestId keeps the value copied from the certificate in the
			// base constructor.
			if (guest != null)
			{
				// Fails when the certificate already belongs to a different guest; a certificate
				// with no owner can be activated for any guest.
				if (certificate.SpecificLoginInfo != null && certificate.SpecificLoginInfo.Id != guest.Id)
				{
					throw new InvalidOperationException(
						$"Certificate belongs to guest {certificate.SpecificLoginInfo.Id} that is not equal to new guest {guest.Id} while trying to activate certificate.");
				}

				CertificateGuestId = guest.Id;
			}

			// This overwrites the certificate status copied in the base constructor.
			Status = CertificateStatus.Activated;
		}

		public override TransactionType TransactionType => TransactionType.ActivateCertificate;
	}
}
