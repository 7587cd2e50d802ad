using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    /// <summary>
    /// Запрос отчета о транзакциях за выбранный период
    /// </summary>
    [DataContract]
    public class GetTransactionsReportByPeriodRequest
    {
        /// <summary>
        /// Private constructor, for deserializers only.
        /// </summary>
        private GetTransactionsReportByPeriodRequest() { }

        /// <summary>
        /// The dates travel as strings and are not parsed or checked here. Nothing here checks the
        /// page number or size either, so zero or negative values pass through.
        /// </summary>
        public GetTransactionsReportByPeriodRequest(Guid customerId, string dateFrom, string dateTo, int pageNumber, int pageSize)
        {
            CustomerId = customerId;
            DateFrom = dateFrom;
            DateTo = dateTo;
            PageNumber = pageNumber;
            PageSize = pageSize;
        }

        /// <summary>
        /// Id карточки
        /// </summary>
        [DataMember(Name = "customerId", IsRequired = true)]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Дата начала периода
        /// </summary>
        [DataMember(Name = "dateFrom", IsRequired = true)]
        public string DateFrom { get; set; }

        /// <summary>
        /// Дата конца периода
        /// </summary>
        [DataMember(Name = "dateTo", IsRequired = true)]
        public string DateTo { get; set; }

        /// <summary>
        /// Номер запрашиваемой страницы
        /// </summary>
        [DataMember(Name = "pageNumber", IsRequired = true)]
        public int PageNumber { get; set; }

        /// <summary>
        /// Размер страницы
        /// </summary>
        [DataMember(Name = "pageSize", IsRequired = true)]
        public int PageSize { get; set; }
    }
}
