/*
 * Result data carrying the loyalty result, the applicable campaign infos and the warnings, and a
 * legacy array of warning messages kept alongside them.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
	[DataContract(Name = "checkinResult")]
	public sealed class CheckinResult
	{
		/// <summary>
		/// Leaves every member null, for deserializers or object initializers.
		/// </summary>
		public CheckinResult()
		{
		}

		public CheckinResult(LoyaltyResult loyaltyResult, ApplicableMarketingCampaignInfo[] applicableMarketingCampaignInfos, WarningInfo[] warnings)
		{
			this.LoyaltyResult = loyaltyResult;
			ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos;
			Warnings = warnings;
			// Builds the legacy message array from the warnings so both forms agree. A null
			// warnings array throws here.
			ValidationWarnings = warnings.Select(x => x.Message).ToArray();
		}

		[DataMember(Name = "loyatyResult")]
		public LoyaltyResult LoyaltyResult { get; set; }

		[DataMember(Name = "applicableMarketingCampaignInfos")]
		public ApplicableMarketingCampaignInfo[] ApplicableMarketingCampaignInfos { get; set; }

		/// <summary>
		/// Still serialized, so peers reading validationWarnings keep getting the messages.
		/// </summary>
		[DataMember(Name = "validationWarnings")]
		[Obsolete("use Warnings property instead")]
		public string[] ValidationWarnings { get; set; }

		[DataMember(Name = "warnings")]
		public WarningInfo[] Warnings { get; set; }
	}
}
