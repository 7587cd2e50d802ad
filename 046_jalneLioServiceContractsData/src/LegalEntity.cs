using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.SMS;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Юридическое лицо
    /// </summary>
    [DataContract]
    public class LegalEntity
    {
        /// <summary>
        /// ID
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// Название
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// ИНН
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Inn { get; set; }

        /// <summary>
        /// КПП
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Kpp { get; set; }

        /// <summary>
        /// ОКПО
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Okpo { get; set; }

        /// <summary>
        /// ОКДП
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Okdp { get; set; }

        /// <summary>
        /// Юридический адрес
        /// </summary>
        [DataMember(IsRequired = true)]
        public string LegalAddress { get; set; }

        /// <summary>
        /// Расчетный счет
        /// </summary>
        [DataMember(IsRequired = true)]
        public string SettlementAccount { get; set; }

        /// <summary>
        /// БИК/СВИФТ
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Bik { get; set; }

        /// <summary>
        /// Банк
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Bank { get; set; }

        /// <summary>
        /// Корреспондентский счет
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CorrespondentAccount { get; set; }

        /// <summary>
        /// Директор
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Ceo { get; set; }

        /// <summary>
        /// Главный бухгалтер
        /// </summary>
        [DataMember(IsRequired = true)]
        public string ChiefAccountant { get; set; }

        /// <summary>
        /// Электронные кошельки
        /// </summary>
        [DataMember(IsRequired = true)]
        public LegalEntityWallet[] Wallets { get; set; }

        /// <summary>
        /// Код валюты в формате ISO
        /// </summary>
        [DataMember(IsRequired = true)]
        public string CurrencyIsoName { get; set; }

        /// <summary>
        /// Минимальное разменное значение валюты
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal MinimumDenomination { get; set; }

        /// <summary>
        /// Email администратора ЮЛ
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Email { get; set; }

        /// <summary>
        /// Лимит сервиса уведомлений
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? SmsNotificationLimit { get; set; }

        /// <summary>
        /// Not marked required, so a message without it deserializes to a balance of 0.
        /// </summary>
        [DataMember(IsRequired = false)]
        public decimal SmsBalance { get; set; }

        [DataMember(IsRequired = false)]
        public bool UseTranslitSms { get; set; }

        /// <summary>
        /// If the element is absent, this keeps the enum's default value rather than failing
        /// deserialization.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SmsProviders SmsProvider { get; set; }

        /// <summary>
        /// Тип юридического лица
        /// </summary>
        [DataMember(Name = "legalEntityType", IsRequired = false)]
        public LegalEntityType LegalEntityType { get; set; }

        /// <summary>
        /// Optional provider settings; UseCustomProviderConfiguration below is a separate flag, not
        /// derived from whether this is null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public SmsServiceConfigurationWrapper SmsProviderConfiguration { get; set; }

        [DataMember(IsRequired = false)]
        public bool UseCustomProviderConfiguration { get; set; }

        /// <summary>
        /// Logs only the id and name and leaves out bank and tax details, for example
        /// "id:&lt;guid&gt;,name:Cafe".
        /// </summary>
        public override string ToString()
        {
            return string.Format("id:{0},name:{1}", Id, Name);
        }

        /// <summary>
        /// Only Name and Inn are checked, although the DataMember attributes mark many more fields
        /// as required. Whitespace-only values pass the check.
        /// </summary>
        public bool IsValid()
        {
            if (string.IsNullOrEmpty(Name))
                return false;

            if (string.IsNullOrEmpty(Inn))
                return false;

            return true;
        }
    }
}
