/*
 * SMS provider identifiers 0 to 8, with NotImplemented set apart at 100.
 */
namespace jalneLio.Service.Contracts.Data.SMS {
	public enum SmsProviders {
		Smsc = 0,
		TxtLocal = 1,
		BambooGroup = 2,
		Web2Sms = 3,
		SmsBroker = 4,
		Karix = 5,
		Mobizon = 6,
		BrokerApi = 7,
		Twilio = 8,
		NotImplemented = 100
	}
}
