/*
 * Carries a legal entity's registration and banking strings, currency, SMS balance and sender
 * settings, and provider choice and configuration for company export. Each member can be reached
 * by name: propertyNames fixes the order, PropertyTypes the declared type and GetPropertyValue the
 * boxed value, so the three lists must change together. Id and Revision come from
 * CompanyExportDataContract.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Data;
using jalneLio.Service.Contracts.Data.SMS;

namespace jalneLio.Service.Contracts.CompanyExport
{
	[DataContract]
	public class LegalEntity : jalneLio.Service.Contracts.Data.CompanyExportDataContract
	{
		/// <summary>
		/// Names are compared with ordinal, case-sensitive string equality in both the switch and
		/// the dictionary.
		/// </summary>
		private static readonly string[] propertyNames = new string[] { "Id", "Revision", "Name", "Inn", "Kpp", "Okpo", "Okdp", "LegalAddress", "SettlementAccount", "Bik", "Bank", "CorrespondentAccount", "Ceo", "ChiefAccountant", "CurrencyIsoName", "SmsBalance", "SubscriptionSmsSenderName", "DeliverySmsSenderName", "ServiceSmsSenderName", "MinimumDenomination", "SmsNotificationLimit", "Email", "UseTranslitSms", "LegalEntityType", "SmsProvider", "SerializedProviderConfiguration", "UseCustomProviderConfiguration", "UseDecimalPartLengthFromMinimumDenomination" };
		/// <summary>
		/// Most entries are string, so most values come back as a string or null; SmsBalance,
		/// MinimumDenomination, SmsNotificationLimit, the flags and the enums are the exceptions.
		/// </summary>
		private static readonly IReadOnlyDictionary<string, Type> PropertyTypes = new Dictionary<string, Type> { { "Id", typeof(Guid) }, { "Revision", typeof(long) }, { "Name", typeof(string) }, { "Inn", typeof(string) }, { "Kpp", typeof(string) }, { "Okpo", typeof(string) }, { "Okdp", typeof(string) }, { "LegalAddress", typeof(string) }, { "SettlementAccount", typeof(string) }, { "Bik", typeof(string) }, { "Bank", typeof(string) }, { "CorrespondentAccount", typeof(string) }, { "Ceo", typeof(string) }, { "ChiefAccountant", typeof(string) }, { "CurrencyIsoName", typeof(string) }, { "SmsBalance", typeof(int) }, { "SubscriptionSmsSenderName", typeof(string) }, { "DeliverySmsSenderName", typeof(string) }, { "ServiceSmsSenderName", typeof(string) }, { "MinimumDenomination", typeof(decimal) }, { "SmsNotificationLimit", typeof(int?) }, { "Email", typeof(string) }, { "UseTranslitSms", typeof(bool) }, { "LegalEntityType", typeof(LegalEntityType) }, { "SmsProvider", typeof(SmsProviders) }, { "SerializedProviderConfiguration", typeof(string) }, { "UseCustomProviderConfiguration", typeof(bool) }, { "UseDecimalPartLengthFromMinimumDenomination", typeof(bool) } };

		[DataMember]
		public string Name { get; set; }

		/// <summary>
		/// Inn, Kpp, Okpo, Okdp and Bik are kept as strings, so their values pass through as given,
		/// with no format or length checks in this class.
		/// </summary>
		[DataMember]
		public string Inn { get; set; }

		[DataMember]
		public string Kpp { get; set; }

		[DataMember]
		public string Okpo { get; set; }

		[DataMember]
		public string Okdp { get; set; }

		[DataMember]
		public string LegalAddress { get; set; }

		[DataMember]
		public string SettlementAccount { get; set; }

		[DataMember]
		public string Bik { get; set; }

		[DataMember]
		public string Bank { get; set; }

		[DataMember]
		public string CorrespondentAccount { get; set; }

		[DataMember]
		public string Ceo { get; set; }

		[DataMember]
		public string ChiefAccountant { get; set; }

		[DataMember]
		public string CurrencyIsoName { get; set; }

		/// <summary>
		/// Plain int, so it can hold negative values and defaults to 0 when it has not been
		/// assigned.
		/// </summary>
		[DataMember]
		public int SmsBalance { get; set; }

		[DataMember]
		public string SubscriptionSmsSenderName { get; set; }

		[DataMember]
		public string DeliverySmsSenderName { get; set; }

		[DataMember]
		public string ServiceSmsSenderName { get; set; }

		/// <summary>
		/// decimal keeps exact fractional digits, so a value such as 0.01m is returned as 0.01m
		/// with no binary rounding.
		/// </summary>
		[DataMember]
		public decimal MinimumDenomination { get; set; }

		/// <summary>
		/// Nullable, so null stands apart from a limit of 0.
		/// </summary>
		[DataMember]
		public int? SmsNotificationLimit { get; set; }

		[DataMember]
		public string Email { get; set; }

		[DataMember]
		public bool UseTranslitSms { get; set; }

		/// <summary>
		/// The property and its type share the name LegalEntityType: typeof(LegalEntityType) above
		/// names the type, while the switch case returns the property.
		/// </summary>
		[DataMember]
		public LegalEntityType LegalEntityType { get; set; }

		/// <summary>
		/// The enum type is SmsProviders and the property is SmsProvider; the table key is the
		/// property name, not the type name.
		/// </summary>
		[DataMember]
		public SmsProviders SmsProvider { get; set; }

		/// <summary>
		/// Held as a single opaque string, which GetPropertyValue returns unparsed.
		/// </summary>
		[DataMember]
		public string SerializedProviderConfiguration { get; set; }

		[DataMember]
		public bool UseCustomProviderConfiguration { get; set; }

		/// <summary>
		/// Long names like this one must match the string in all three lists exactly, or a read by
		/// name throws.
		/// </summary>
		[DataMember]
		public bool UseDecimalPartLengthFromMinimumDenomination { get; set; }

		public override object GetPropertyValue(string propName)
		{
			switch (propName)
			{
				case "Id":
					return Id;
				case "Revision":
					return Revision;
				case "Name":
					return Name;
				case "Inn":
					return Inn;
				case "Kpp":
					return Kpp;
				case "Okpo":
					return Okpo;
				case "Okdp":
					return Okdp;
				case "LegalAddress":
					return LegalAddress;
				case "SettlementAccount":
					return SettlementAccount;
				case "Bik":
					return Bik;
				case "Bank":
					return Bank;
				case "CorrespondentAccount":
					return CorrespondentAccount;
				case "Ceo":
					return Ceo;
				case "ChiefAccountant":
					return ChiefAccountant;
				case "CurrencyIsoName":
					return CurrencyIsoName;
				case "SmsBalance":
					return SmsBalance;
				case "SubscriptionSmsSenderName":
					return SubscriptionSmsSenderName;
				case "DeliverySmsSenderName":
					return DeliverySmsSenderName;
				case "ServiceSmsSenderName":
					return ServiceSmsSenderName;
				case "MinimumDenomination":
					return MinimumDenomination;
				case "SmsNotificationLimit":
					return SmsNotificationLimit;
				case "Email":
					return Email;
				case "UseTranslitSms":
					return UseTranslitSms;
				case "LegalEntityType":
					return LegalEntityType;
				case "SmsProvider":
					return SmsProvider;
				case "SerializedProviderConfiguration":
					return SerializedProviderConfiguration;
				case "UseCustomProviderConfiguration":
					return UseCustomProviderConfiguration;
				case "UseDecimalPartLengthFromMinimumDenomination":
					return UseDecimalPartLengthFromMinimumDenomination;
			}
			// Reached for unknown, misspelled, differently cased or null names; the exception
			// carries the offending name as its actual value.
			throw new ArgumentOutOfRangeException(nameof(propName), propName, "Unknown property " + propName + " for " + this.GetType().Name + " contract.");
		}

		public override string[] GetPropertyNames()
		{
			return propertyNames;
		}

		public override IReadOnlyDictionary<string, Type> GetPropertyTypes()
		{
			return PropertyTypes;
		}
	}
}
