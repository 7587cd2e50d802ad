/*
 * Certificate transaction that cancels an earlier certificate payment; it derives from
 * MoneyCertificateTransaction rather than the wallet cancellation base, so it declares its own
 * ParentTransactionId.
 */
namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
    using System;
    using System.Runtime.Serialization;

    [DataContract]
    public class CancelPayFromCertificateTransaction : MoneyCertificateTransaction
    {
        /// <summary>
        /// Создает транзакцию отмены оплаты сертификата
        /// </summary>
        /// <param name="id">идентификатор транзакции</param>
        /// <param name="certificateId">идентификатор сертификата</param>
        /// <param name="sum">Сумма</param>
        public CancelPayFromCertificateTransaction(
            Guid id,  
            Guid parentTransactionId, 
            Guid certificateId, 
            decimal sum,
            decimal? balanceBefore, 
            DateTimeOffset createdOn,
            Guid? programId) 
            : base(id, createdOn, certificateId, sum, balanceBefore, programId)
        {
            // The base constructor takes its arguments in a different order, with creation time
            // second, and never receives the parent id, so that id is stored here.
            this.ParentTransactionId = parentTransactionId;
        }

        public CancelPayFromCertificateTransaction()
        {
        }

        [DataMember(Name = "parentTransactionId")]
        public Guid ParentTransactionId { get; set; }
    }
}
