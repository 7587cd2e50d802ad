/*
 * Legal entity wallet purposes; each non-zero value uses its own bit.
 */
namespace jalneLio.Domain.BO.DaldeZa
{
	public enum LegalEntityWalletType
	{
		None = 0x00,
		SubscriptionSms = 0x01,
		DeliverySms = 0x02,
		ServiceSms = 0x04
	}
}
