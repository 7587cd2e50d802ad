/*
 * Balance transaction states stored as bytes, with New 0, ReadyToSend 1 and Processed 2.
 */
namespace jalneLio.Service.Contracts.Data.SMS {
	public enum LegalEntityBalanceTransactionStatus : byte {
		New = 0,

		ReadyToSend = 1,

		Processed = 2
	}
}
