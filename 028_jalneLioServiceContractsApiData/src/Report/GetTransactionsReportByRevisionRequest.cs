using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Report
{
    /// <summary>
    /// Запрос отчета о транзакциях за выбранный период
    /// </summary>
    [DataContract]
    public class GetTransactionsReportByRevisionRequest
    {
        /// <summary>
        /// Private constructor, for deserializers only.
        /// </summary>
        private GetTransactionsReportByRevisionRequest() { }

        /// <summary>
        /// Paging by revision uses the last revision already stored plus its transaction id.
        /// LastTransactionId may be null, for example before any transaction has been saved.
        /// </summary>
        public GetTransactionsReportByRevisionRequest(Guid customerId, long revision, Guid? lastTransactionId, int pageSize)
        {
            CustomerId = customerId;
            Revision = revision;
            LastTransactionId = lastTransactionId;
            PageSize = pageSize;
        }

        /// <summary>
        /// Id карточки
        /// </summary>
        [DataMember(Name = "customerId", IsRequired = true)]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Ревизия последней сохраненной транзакции
        /// </summary>
        [DataMember(Name = "revision")]
        public long Revision { get; set; }

        /// <summary>
        /// Идентификатор последней сохраненной транзакции
        /// </summary>
        [DataMember(Name = "lastTransactionId")]
        public Guid? LastTransactionId { get; set; }

        /// <summary>
        /// Нужное количество записей
        /// </summary>
        [DataMember(Name = "pageSize", IsRequired = true)]
        public int PageSize { get; set; }
    }
}
