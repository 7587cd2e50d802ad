/*
 * Records the reversal of a payment taken from a certificate. It derives from the certificate
 * money transaction rather than the wallet cancellation base, so it declares its own link to the
 * cancelled transaction. Note that the base receives createdOn second and a programId in place of
 * a terminal group.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    /// <inheritdoc />
    /// <summary>
    ///  Транзакция - "Отмена снятия с сертификата"
    /// </summary>
    [DataContract]
    public class CancelPayFromCertificateTransaction : MoneyCertificateTransaction
    {
        /// <inheritdoc />
        public CancelPayFromCertificateTransaction(Guid id,
                                                   Guid parentTransactionId,
                                                   Guid certificateId,
                                                   decimal sum,
                                                   decimal? balanceBefore,
                                                   DateTimeOffset createdOn,
                                                   Guid? programId)
            : base(id, createdOn, certificateId, sum, balanceBefore, programId)
        {
            // The certificate base has no parent ID, so it is assigned here after the base sets
            // the certificate, sum and balance.
            ParentTransactionId = parentTransactionId;
        }

        /// <inheritdoc />
        public CancelPayFromCertificateTransaction()
        {
        }

        /// <summary>
        /// ID транзакции, которая отменяется.
        /// </summary>
        [DataMember( Name = "parentTransactionId" )]
        public Guid ParentTransactionId { get; set; }
    }
}
