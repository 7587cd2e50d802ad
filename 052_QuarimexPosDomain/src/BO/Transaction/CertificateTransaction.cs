namespace Quarimex.Pos.Domain.BO.Transaction
{
    using System;

    using global::jalneLio.Common.Domain.BO.DB;

    using Quarimex.Pos.Domain.BO.Certificate;

    /// <summary>
    /// This is the base for transactions tied to a certificate. Only the certificate id is stored.
    /// </summary>
    public abstract class CertificateTransaction : Transaction
    {
        /// <summary>
        /// Needed for NHibernate. Do not use.
        /// </summary>
        protected CertificateTransaction()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CertificateTransaction"/> class.
        /// </summary>
        /// <param name="certificate">Certificate this transaction is made for.</param>
        protected CertificateTransaction(Certificate certificate)
        {
            // Unlike the order checks in the transaction types, this check runs before the
            // certificate is used. A null certificate therefore gives ArgumentNullException.
            if (certificate == null)
            {
                throw new ArgumentNullException("certificate");
            }

            this.CertificateId = certificate.Id;
        }
    }
}
