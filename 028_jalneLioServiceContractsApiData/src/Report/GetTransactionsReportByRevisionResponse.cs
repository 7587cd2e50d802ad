/*
 * Page of transaction report items plus the revision and id of the last item returned, matching
 * the Revision and LastTransactionId fields of GetTransactionsReportByRevisionRequest. Setters are
 * private, so only the constructor or deserialization fills it.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    /// <summary>
    /// Ответ с отчетом по транзакциям
    /// </summary>
    [DataContract]
    public class GetTransactionsReportByRevisionResponse
    {
        public GetTransactionsReportByRevisionResponse(TransportTransactionsReportItem[] transactions, long lastRevision, Guid? lastTransactionId, int pageSize)
        {
            // A null array throws ArgumentNullException, so a constructed response has an array,
            // possibly empty; the other values are taken as given, and a null LastTransactionId is
            // allowed.
            Transactions = transactions ?? throw new ArgumentNullException(nameof(transactions));
            LastRevision = lastRevision;
            LastTransactionId = lastTransactionId;
            PageSize = pageSize;
        }

        /// <summary>
        /// Транзакции
        /// </summary>
        [DataMember(Name = "transactions")]
        public TransportTransactionsReportItem[] Transactions { get; private set; }

        /// <summary>
        /// Ревизия последней полученной транзакции
        /// </summary>
        [DataMember(Name = "lastRevision", IsRequired = false)]
        public long LastRevision { get; private set; }

        /// <summary>
        /// Идентификатор последней полученной транзакции
        /// </summary>
        [DataMember(Name = "lastTransactionId", IsRequired = false)]
        public Guid? LastTransactionId { get; private set; }

        [DataMember(Name = "pageSize", IsRequired = false)]
        public int PageSize { get; private set; }
    }
}
