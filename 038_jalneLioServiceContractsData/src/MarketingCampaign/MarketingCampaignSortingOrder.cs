/*
 * Orders for sorting marketing campaigns; None is 0, so it is the default value of a field that
 * has not been set.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.MarketingCampaign
{
	/// <summary>
	///     Результат сортировки
	/// </summary>
	[DataContract]
	public enum MarketingCampaignSortingOrder
	{
		[EnumMember]
		None,

		[EnumMember]
		Distance,

		[EnumMember]
		Wallets,

		[EnumMember]
		Keywords,
	}
}
