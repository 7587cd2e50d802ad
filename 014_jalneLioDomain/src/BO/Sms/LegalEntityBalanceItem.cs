/*
 * A plain data holder for one legal entity's SMS view: its organization count, SMS balance and
 * optional notification limit, separate sender names for subscription, delivery and service
 * messages, a contact email, the chosen provider, and a flag together with a serialized string for
 * custom provider settings.
 */
using System;
using jalneLio.Service.Contracts.Data.SMS;

namespace jalneLio.Domain.BO.Sms
{
	public class LegalEntityBalanceItem
	{
		public Guid LegalEntityId { get; set; }
		public string LegalEntityName { get; set; }
		public int OrganizationCount { get; set; }
		public int SmsBalance { get; set; }
		public int? SmsNotificationLimit { get; set; }
		public string SubscriptionSmsSenderName { get; set; }
		public string DeliverySmsSenderName { get; set; }
		public string ServiceSmsSenderName { get; set; }
		public string LegalEntityEmail { get; set; }
		public SmsProviders SmsProvider { get; set; }
		public bool UseCustomProviderConfiguration { get; set; }
		public string SerializedProviderConfiguration { get; set; }
	}
}
