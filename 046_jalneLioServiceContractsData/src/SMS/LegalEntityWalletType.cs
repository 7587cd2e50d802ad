/*
 * Wallet kinds valued 0, 1, 2 and 4, so each non-None member occupies its own bit.
 */
namespace jalneLio.Service.Contracts.Data.SMS {
	public enum LegalEntityWalletType {
		None = 0,
		SubscriptionSms = 1,
		DeliverySms = 2,
		ServiceSms = 4,
	}
}
