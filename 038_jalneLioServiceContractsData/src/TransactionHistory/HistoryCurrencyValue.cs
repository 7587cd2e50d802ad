/*
 * Holds a decimal amount with the name of its currency.
 */
namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryCurrencyValue
	{
		public decimal Value { get; set; }

		public string CurrencyName { get; set; }
	}
}
