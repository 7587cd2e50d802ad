using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    /// <summary>
    /// Ответ с отчетом по транзакциям на выбранный период
    /// </summary>
    [DataContract]
    public class GetTransactionsReportByPeriodResponse
    {
        /// <summary>
        /// A null array throws. An empty array is allowed and means there are no transactions on
        /// this page.
        /// </summary>
        public GetTransactionsReportByPeriodResponse(TransportTransactionsReportItem[] transactions, int pageSize, int pageNumber)
        {
            // Rejects null here, so code that constructs the response never sends a missing
            // "transactions" member.
            Transactions = transactions ?? throw new ArgumentNullException(nameof(transactions));
            PageSize = pageSize;
            PageNumber = pageNumber;
        }

        /// <summary>
        /// Транзакции
        /// </summary>
        [DataMember(Name = "transactions")]
        public TransportTransactionsReportItem[] Transactions { get; private set; }

        /// <summary>
        /// Размер страницы
        /// </summary>
        [DataMember(Name = "pageSize", IsRequired = false)]
        public int PageSize { get; private set; }

        /// <summary>
        /// Страница ответа
        /// </summary>
        [DataMember(Name = "pageNumber")]
        public int PageNumber { get; private set; }
    }
}
