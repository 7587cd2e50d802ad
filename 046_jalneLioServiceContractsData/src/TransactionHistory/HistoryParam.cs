namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
    using jalneLio.Service.Contracts.Data.Accounts;

    /// <summary>
    /// Параметр истории транзакций
    /// </summary>
    public sealed class HistoryParam
    {
        /// <summary>
        /// Ключ
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Строковое значение
        /// </summary>
        public string StringValue { get; set; }

        /// <summary>
        /// Числовое значение
        /// </summary>
        public decimal DecimalValue { get; set; }

        /// <summary>
        /// Значение валюты
        /// </summary>
        public HistoryCurrencyValue CurrencyValue { get; set; }
    }
}
