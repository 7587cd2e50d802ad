/*
 * Sections of marketing-campaign action conditions, from Order 0 to WelcomeBonus 3, with implicit
 * values.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
	[DataContract]
	public enum ActionConditionSection
	{
		[EnumMember]
		Order,

		[EnumMember]
		Periodic,

		[EnumMember]
		Overdraft,

		[EnumMember]
		WelcomeBonus
	}
}
