/*
 * One named description parameter, with slots for a string, decimal or currency value.
 */
namespace jalneLio.Service.Contracts.Data.TransactionHistory
{
	public sealed class HistoryParam
	{
		public string Key { get; set; }

		public string StringValue { get; set; }

		public decimal DecimalValue { get; set; }

		public HistoryCurrencyValue CurrencyValue { get; set; }
	}
}
