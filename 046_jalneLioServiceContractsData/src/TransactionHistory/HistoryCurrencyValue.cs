namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
    using jalneLio.Service.Contracts.Data.Accounts;

    /// <summary>
    /// Мультивалютные параметры
    /// </summary>
    public sealed class HistoryCurrencyValue
    {
        /// <summary>
        /// Значение
        /// </summary>
        public decimal Value { get; set; }

        /// <summary>
        /// Наименование валюты
        /// </summary>
        public string CurrencyName { get; set; }
    }
}
