/*
 * Abstract base for transactions concerning one certificate.
 */
using System;
using Quarimex.Pos.Domain.BO.Certificate;

namespace Quarimex.Pos.Domain.BO.Transaction {
    public abstract class CertificateTransaction : Transaction
    {
        protected CertificateTransaction() {
        }

        /// <summary>
        /// Throws ArgumentNullException on null. Otherwise it keeps only the certificate's Id, not
        /// the certificate object.
        /// </summary>
        protected CertificateTransaction(Quarimex.Pos.Domain.BO.Certificate.Certificate certificate)
        {
            if (certificate == null) 
            {
                throw new ArgumentNullException(nameof(certificate));
            }
            CertificateId = certificate.Id;
        }
    }
}
