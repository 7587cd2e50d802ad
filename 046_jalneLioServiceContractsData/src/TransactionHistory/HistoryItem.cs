using System;

namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
    /// <summary>
    /// Элемент истории транзакции
    /// </summary>
    public sealed class HistoryItem : ITransactionInfo
    {
        /// <summary>
        /// Тип транзакции
        /// </summary>
        public Type TransactionType { get; set; }

        /// <summary>
        /// Формат описания транзакции
        /// </summary>
        public string DescriptionFormat { get; set; }

        /// <summary>
        /// Параметры
        /// </summary>
        public HistoryParam[] DescriptionParams { get; set; }

        /// <summary>
        /// Время проведения операции
        /// </summary>
        public DateTime OperationTime { get; set; }

        /// <summary>
        /// Наименование точки продаж
        /// </summary>
        public string Place { get; set; }
    }
}
