/*
 * Check-in request data that bundles authentication data, the order, an optional delivery,
 * campaign ids, coupon strings, manual condition flags and dynamic discount amounts keyed by Guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Deliveries;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "checkinRequest")]
	public sealed class CheckinRequest
	{
		[DataMember(Name = "authData")]
		public AuthData AuthData { get; set; }

		[DataMember(Name = "order")]
		public Order Order { get; set; }

		/// <summary>
		/// Marked not required, so input without a delivery member still deserializes.
		/// </summary>
		[DataMember(Name = "delivery", IsRequired = false)]
		public Delivery Delivery { get; set; }

		[DataMember(Name = "applicableMarketingCampaignIds")]
		public Guid[] ApplicableMarketingCampaignIds { get; set; }

		[DataMember(Name = "coupons", IsRequired = false)]
		public string[] Coupons { get; set; }

		/// <summary>
		/// Maps a condition id to whether it is switched on; it is optional, so it can be absent.
		/// </summary>
		[DataMember(Name = "manualConditionsActivationInfo", IsRequired = false)]
		public Dictionary<Guid, bool> ManualConditionsActivationInfo { get; set; }

		[DataMember(Name = "isLoyaltyTraceEnabled", IsRequired = false)]
		public bool IsLoyaltyTraceEnabled { get; set; }

		/// <summary>
		/// Optional map from a Guid to a decimal discount amount.
		/// </summary>
		[DataMember(Name = "dynamicDiscounts", IsRequired = false)]
		public Dictionary<Guid, decimal> DynamicDiscounts { get; set; }
	}
}
