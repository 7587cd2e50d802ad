/*
 * Wallet kinds with the power-of-two values 1, 2 and 4 after None at 0.
 */
namespace jalneLio.Service.Contracts.Data.SMS {
	public enum LegalEntityWalletType {
		None,

		SubscriptionSms = 1,

		DeliverySms = 2,

		ServiceSms = 4
	}
}
