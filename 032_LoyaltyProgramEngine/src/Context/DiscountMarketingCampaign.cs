/*
 * Holds one discount campaign's result as a data contract: identity, code, name, total discount,
 * bill comment and optional ratio, plus lists of operations and manual conditions.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Context
{
	[DataContract]
	public class DiscountMarketingCampaign
	{
		public DiscountMarketingCampaign()
		{
			Operations = new List<IMarketingCampaignOperation>();
			ManualConditions = new List<ManualConditionInfo>();
		}

		/// <summary>
		/// Chains to the parameterless constructor so both lists exist before the fields are set;
		/// only name is required, and a null name throws ArgumentNullException.
		/// </summary>
		public DiscountMarketingCampaign(Guid id, string name, string billComment = null) : this()
		{
			if (name == null)
			{
				throw new ArgumentNullException(nameof(name));
			}

			Id = id;
			Name = name;
			BillComment = billComment;
		}

		[DataMember]
		public Guid Id { get; set; }

		[DataMember]
		public string Code { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public decimal TotalDiscount { get; set; }

		[DataMember]
		public string BillComment { get; set; }

		[DataMember]
		public decimal? Ratio { get; set; }

		[DataMember]
		public IList<IMarketingCampaignOperation> Operations { get; set; }

		[DataMember]
		public IList<ManualConditionInfo> ManualConditions { get; set; }
	}
}
