/*
 * Legal entity record holding registration and bank details, currency, SMS balance and limits,
 * per-wallet SMS sender names, and an SMS provider configuration kept in encrypted serialized
 * form. Decimal precision and the currency object are derived from the stored minimum denomination
 * and ISO name through the currency helper. The sender names have protected setters, and
 * SetSenderName and GetSenderName map each wallet type to its own property.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Sms;
using Brarovo.Framework.Common.Currency;
using System;
using jalneLio.Service.Contracts.Data.SMS;
using SmsServiceConfiguration = jalneLio.Domain.BO.Sms.SmsServiceConfiguration;

namespace jalneLio.Domain.BO.DaldeZa
{
    public class LegalEntity : BaseRevisionEntity, ICompanyExportEntity
    {
        protected LegalEntity() {}

        public LegalEntity(string name, string currencyIsoName)
        {
            // Only the constructor trims Name; the setter stores values as given, and a null name
            // throws here.
            Name = name.Trim();
            CurrencyIsoName = currencyIsoName;
        }

        public virtual string Name { get; set; }
        public virtual string Inn { get; set; }
        public virtual string Kpp { get; set; }
        public virtual string Okpo { get; set; }
        public virtual string Okdp { get; set; }
        public virtual string LegalAddress { get; set; }
        public virtual string SettlementAccount { get; set; }
        public virtual string Bik { get; set; }
        public virtual string Bank { get; set; }
        public virtual string CorrespondentAccount { get; set; }
        public virtual string Ceo { get; set; }
        public virtual string ChiefAccountant { get; set; }
        public virtual string CurrencyIsoName { get; set; }
        public virtual int SmsBalance { get; set; }

        public virtual string SubscriptionSmsSenderName { get; protected set; }
        public virtual string DeliverySmsSenderName { get; protected set; }
        public virtual string ServiceSmsSenderName { get; protected set; }

        public virtual decimal MinimumDenomination { get; set; }

        [CompanyExportIgnore]
        public virtual int DecimalPartLength => JalneLioCurrencyHelper.GetDecimalPartLength(MinimumDenomination, UseDecimalPartLengthFromMinimumDenomination);
        public virtual int? SmsNotificationLimit { get; set; }
        public virtual string Email { get; set; }
        public virtual bool UseTranslitSms { get; set; }
        public virtual LegalEntityType LegalEntityType { get; set; }

        public virtual SmsProviders SmsProvider { get; set; }

        /// <summary>
        /// Holds the encrypted form, which outside subclasses is written only through
        /// SmsProviderConfiguration.
        /// </summary>
        public virtual string SerializedProviderConfiguration { get; protected set; }

        [CompanyExportIgnore]
        public virtual SmsServiceConfiguration SmsProviderConfiguration
        {
            get
            {
                // Each read decrypts the stored text again, and null stays null.
                var deserializedConfiguration = SerializedProviderConfiguration;
                return deserializedConfiguration == null
                    ? null
                    : deserializedConfiguration.Decrypt();
            }
            set
            {
                // Assigning null clears the stored configuration.
                SerializedProviderConfiguration = value == null
                    ? null
                    : value.Encrypt();
            }
        }

        /// <summary>
        /// Используется ли отдельная конфигурация SMS-сервиса, или общая для всей сети
        /// </summary>
        public virtual bool UseCustomProviderConfiguration { get; set; }

        /// <summary>
        /// Passed to the currency helper along with MinimumDenomination when DecimalPartLength is
        /// computed.
        /// </summary>
        public virtual bool UseDecimalPartLengthFromMinimumDenomination { get; set; }

        public virtual ICurrency GetCurrency()
        {
            // Looks up the currency by CurrencyIsoName on each call.
            return JalneLioCurrencyHelper.GetCurrencyByIsoName(CurrencyIsoName);
        }

        public override string ToString()
        {
            return $"id:{Id},name:{Name}";
        }

        /// <summary>
        /// Works with SendReasonExtension.GetWalletType: a send reason maps to a wallet type, and
        /// the wallet type picks the sender name here. Any value outside the three cases throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public virtual string GetSenderName(LegalEntityWalletType type)
        {
            switch (type)
            {
                case LegalEntityWalletType.SubscriptionSms:
                    return SubscriptionSmsSenderName;
                case LegalEntityWalletType.DeliverySms:
                    return DeliverySmsSenderName;
                case LegalEntityWalletType.ServiceSms:
                    return ServiceSmsSenderName;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }

        /// <summary>
        /// Mirrors GetSenderName with the same three cases; a null senderName is stored as given.
        /// </summary>
        public virtual void SetSenderName(LegalEntityWalletType type, string senderName)
        {
            switch (type)
            {
                case LegalEntityWalletType.SubscriptionSms:
                    SubscriptionSmsSenderName = senderName;
                    break;
                case LegalEntityWalletType.DeliverySms:
                    DeliverySmsSenderName = senderName;
                    break;
                case LegalEntityWalletType.ServiceSms:
                    ServiceSmsSenderName = senderName;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
