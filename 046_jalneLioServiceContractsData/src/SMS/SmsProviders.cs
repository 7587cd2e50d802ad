/*
 * Identifies an SMS provider, numbered sequentially from Smsc at zero.
 */
namespace jalneLio.Service.Contracts.Data.SMS
{
	public enum SmsProviders
	{
		Smsc = 0,
		TxtLocal = 1,
		BambooGroup = 2,
		Web2Sms = 3,
		SmsBroker = 4,
		Karix = 5,
		Mobizon = 6
	}
}
