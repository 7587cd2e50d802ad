/*
 * Describes a legal entity: its registration codes, bank details, officers, wallets, currency
 * settings and SMS settings. It is serialized by [Serializable], DataContract and protobuf.
 * Members with tags 1 to 16 are required in both contracts, and members with tags 17 to 25 are
 * optional. The only logic is IsValid and ToString.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data.SMS;
using Newtonsoft.Json;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [Serializable]
    [DataContract]
    [ProtoContract]
    public class LegalEntity
    {
        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public string Inn { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public string Kpp { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(5, IsRequired = true)]
        public string Okpo { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(6, IsRequired = true)]
        public string Okdp { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(7, IsRequired = true)]
        public string LegalAddress { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(8, IsRequired = true)]
        public string SettlementAccount { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(9, IsRequired = true)]
        public string Bik { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(10, IsRequired = true)]
        public string Bank { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(11, IsRequired = true)]
        public string CorrespondentAccount { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(12, IsRequired = true)]
        public string Ceo { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(13, IsRequired = true)]
        public string ChiefAccountant { get; set; }

        /// <summary>
        /// Starts as an empty list so a new entity can take wallets at once. The public setter
        /// still lets a caller or deserializer replace it.
        /// </summary>
        [DataMember(IsRequired = true)]
        [ProtoMember(14, IsRequired = true)]
        public IList<LegalEntityWallet> Wallets { get; set; } = new List<LegalEntityWallet>();

        [DataMember(IsRequired = true)]
        [ProtoMember(15, IsRequired = true)]
        public string CurrencyIsoName { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(16, IsRequired = true)]
        public decimal MinimumDenomination { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(17, IsRequired = false)]
        public string Email { get; set; }

        /// <summary>
        /// Nullable, so a limit that was never set stays distinct from a limit of zero.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(18, IsRequired = false)]
        public int? SmsNotificationLimit { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(19, IsRequired = false)]
        public decimal SmsBalance { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(20, IsRequired = false)]
        public bool UseTranslitSms { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(21, IsRequired = false)]
        public SmsProviders SmsProvider { get; set; }

        /// <summary>
        /// This is the only member with an explicit wire name, legalEntityType, in both formats.
        /// The other members go by their property names.
        /// </summary>
        [DataMember(Name = "legalEntityType", IsRequired = false)]
        [ProtoMember(22, Name = "legalEntityType", IsRequired = false)]
        public LegalEntityType LegalEntityType { get; set; }

        /// <summary>
        /// The SMS provider settings object from the SMS namespace, optional in both formats.
        /// UseCustomProviderConfiguration at tag 24 is a separate flag stored beside it.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(23, IsRequired = false)]
        public SmsServiceConfigurationWrapper SmsProviderConfiguration { get; set; }

        [DataMember(IsRequired = false)]
        [ProtoMember(24, IsRequired = false)]
        public bool UseCustomProviderConfiguration { get; set; }
        
        [DataMember(IsRequired = false)]
        [ProtoMember(25, IsRequired = false)]
        public bool UseDecimalPartLengthFromMinimumDenomination { get; set; }
        
        /// <summary>
        /// Gives short log text. For example, Name "Acme" produces "id:&lt;Id&gt;,name:Acme", with
        /// no space after the comma.
        /// </summary>
        public override string ToString()
        {
            return string.Format("id:{0},name:{1}", Id, Name);
        }

        /// <summary>
        /// Returns true only when Name and Inn are both non-null and non-empty, and checks no other
        /// member. For example, Name "A" with Inn "" gives false.
        /// </summary>
        public bool IsValid()
        {
            return !string.IsNullOrEmpty(Name) && !string.IsNullOrEmpty(Inn);
        }
    }
}
