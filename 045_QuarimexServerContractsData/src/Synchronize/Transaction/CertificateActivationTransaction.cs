using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    /// Транзакция - "Активация сертификата"
    /// </summary>
    [DataContract]
    public class CertificateActivationTransaction : CertificateTransaction
    {
        /// <inheritdoc />
        public CertificateActivationTransaction(Guid id, DateTimeOffset createdOn, Guid certificateId)
            : base(id, createdOn, certificateId)
        {
        }

        /// <inheritdoc />
        public CertificateActivationTransaction()
        {
        }
    }
}
