namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using Quarimex.Pos.Domain.BO.Certificate;

    /// <summary>
    /// Represents a certificate activation transaction.
    /// </summary>
    public class CertificateActivationTransaction : CertificateTransaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected CertificateActivationTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateActivationTransaction"/> class.
        /// </summary>
        /// <param name="certificate">Certificate being activated.</param>
        /// <param name="orderId">Order id.</param>
        /// <param name="guest">Guest.</param>
        /// <param name="createdOn">Transaction creation date.</param>
        public CertificateActivationTransaction(Certificate certificate, Guid? orderId, Guest guest, DateTime createdOn)
            : base(certificate)
        {
            // The description holds the certificate id as text.
            this.Description = certificate.Id.ToString();
            this.OrderId = orderId;
            this.CreatedOn = createdOn;
            this.Guest = guest;
        }
    }
}
