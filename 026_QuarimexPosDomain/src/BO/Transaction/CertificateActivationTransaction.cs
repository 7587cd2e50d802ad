/*
 * Certificate transaction recording that a certificate was activated, optionally within an order.
 */
using Quarimex.Pos.Domain.BO.Certificate;
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Transaction 
{
    public class CertificateActivationTransaction : CertificateTransaction 
    {
		protected CertificateActivationTransaction() {
		}

        /// <summary>
        /// The base constructor throws on a null certificate before this body reads certificate.Id.
        /// Description is set to the certificate Id as text.
        /// </summary>
        public CertificateActivationTransaction(Quarimex.Pos.Domain.BO.Certificate.Certificate certificate, Guid? orderId, Guest guest, DateTime createdOn)
			: base(certificate) {
            Description = certificate.Id.ToString();
            OrderId = orderId;
            CreatedOn = createdOn;
			Guest = guest;
		}
    }
}
