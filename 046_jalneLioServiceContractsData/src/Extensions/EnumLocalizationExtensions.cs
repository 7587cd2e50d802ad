/*
 * Maps a legal entity wallet type to its localized display name, taken from the resource strings,
 * as an extension method on the enum.
 */
using jalneLio.Service.Contracts.Data.SMS;
using jalneLio.Service.Contracts.Properties;

namespace jalneLio.Service.Contracts.Data.Extensions
{
    /// <summary>
    /// Расширения для локализации енумов
    /// </summary>
    public static class EnumLocalizationExtensions
    {
        public static string GetLocalizedName(this LegalEntityWalletType walletType)
        {
            switch (walletType)
            {
                case LegalEntityWalletType.SubscriptionSms: return Resources.LegalEntityWalletTypeSubscriptionSms;
                case LegalEntityWalletType.DeliverySms: return Resources.LegalEntityWalletTypeDeliverySms;
                case LegalEntityWalletType.ServiceSms: return Resources.LegalEntityWalletTypeServiceSms;
                // Any value without a resource entry falls back to the enum's own ToString text.
                default: return walletType.ToString();
            }
        }
    }
}
