/*
 * Byte-sized transaction status, implicitly numbered from New at zero through Processed at two.
 */
namespace jalneLio.Service.Contracts.Data.SMS {
	public enum LegalEntityBalanceTransactionStatus : byte {
		New,
		ReadyToSend,
		Processed
	}
}
