/*
 * Maps an SMS wallet type to its display name taken from the localized resources.
 */
using jalneLio.Service.Contracts.Data.SMS;
using jalneLio.Service.Contracts.Properties;

namespace jalneLio.Service.Contracts.Data.Extensions
{
	public static class EnumLocalizationExtensions
	{
		public static string GetLocalizedName(this LegalEntityWalletType walletType)
		{
			switch (walletType)
			{
				case LegalEntityWalletType.SubscriptionSms:
					return Resources.LegalEntityWalletTypeSubscriptionSms;

				case LegalEntityWalletType.DeliverySms:
					return Resources.LegalEntityWalletTypeDeliverySms;

				case LegalEntityWalletType.ServiceSms:
					return Resources.LegalEntityWalletTypeServiceSms;

				// Any other value falls back to the enum's own text; an undefined value such as 99
				// comes out as "99".
				default:
					return walletType.ToString();
			}
		}
	}
}
