/*
 * Mutable data contract for a legal entity's registration, banking, management, currency and
 * notification details, built through the default constructor and public setters. No member is
 * marked required, and nothing validates any format.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
	[DataContract]
	public class LegalEntity
	{
		[DataMember(Name = "id")]
		public Guid? Id { get; set; }
		[DataMember(Name = "name")]
		public string Name { get; set; }
		[DataMember(Name = "inn")]
		public string Inn { get; set; }
		[DataMember(Name = "kpp")]
		public string Kpp { get; set; }
		[DataMember(Name = "okpo")]
		public string Okpo { get; set; }
		[DataMember(Name = "okdp")]
		public string Okdp { get; set; }
		[DataMember(Name = "legalAddress")]
		public string LegalAddress { get; set; }
		[DataMember(Name = "settlementAccount")]
		public string SettlementAccount { get; set; }
		[DataMember(Name = "bik")]
		public string Bik { get; set; }
		[DataMember(Name = "bank")]
		public string Bank { get; set; }
		[DataMember(Name = "correspondentAccount")]
		public string CorrespondentAccount { get; set; }
		[DataMember(Name = "ceo")]
		public string Ceo { get; set; }
		[DataMember(Name = "chiefAccountant")]
		public string ChiefAccountant { get; set; }
		[DataMember(Name = "currencyIsoName")]
		public string CurrencyIsoName { get; set; }
		/// <summary>
		/// Non-nullable, so when the key is absent on input the value is 0 rather than missing.
		/// </summary>
		[DataMember(Name = "minimumDenomination")]
		public decimal MinimumDenomination { get; set; }
		[DataMember(Name="email")]
		public string Email { get; set; }
		/// <summary>
		/// Nullable, so an absent limit (null) stays distinct from a limit of 0.
		/// </summary>
		[DataMember(Name = "smsNotificationLimit")]
		public int? SmsNotificationLimit { get; set; }
        /// <summary>
        /// Defaults to false when not supplied.
        /// </summary>
        [DataMember(Name = "useTranslitSms")]
        public bool UseTranslitSms { get; set; }
	}
}
