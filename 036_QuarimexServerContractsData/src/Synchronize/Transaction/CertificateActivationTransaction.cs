/*
 * Certificate transaction that marks an activation; it adds no data beyond the id, creation time
 * and certificate id handled by CertificateTransaction.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CertificateActivationTransaction : CertificateTransaction
    {
        public CertificateActivationTransaction(
            Guid id,  
            DateTimeOffset createdOn,
            Guid certificateId) 
            : base(id, createdOn, certificateId)
        {
        }

        public CertificateActivationTransaction()
        {
        }
    }
}
