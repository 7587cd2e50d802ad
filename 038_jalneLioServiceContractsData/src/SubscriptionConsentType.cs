/*
 * Guest groups by marketing consent: allowed 0, denied 1, or Everyone 2.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data {
	[DataContract]
	public enum SubscriptionConsentType {
		[EnumMember]
		GuestAllowedMarketingSubscription = 0,
		
		[EnumMember]
		GuestDeniedMarketingSubscription = 1,
		
		[EnumMember]
		Everyone = 2,
	}
}
