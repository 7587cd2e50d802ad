/*
 * Checkin response that carries a LoyaltyResult, the applicable marketing campaign infos and the
 * warnings. The constructor also flattens the warnings into plain message strings for the obsolete
 * ValidationWarnings member.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "checkinResult")]
    public sealed class CheckinResult
    {
        public CheckinResult()
        {
        }

        public CheckinResult(LoyaltyResult loyaltyResult, ApplicableMarketingCampaignInfo[] applicableMarketingCampaignInfos, WarningInfo[] warnings)
        {
            LoyaltyResult = loyaltyResult;
            ApplicableMarketingCampaignInfos = applicableMarketingCampaignInfos;
            Warnings = warnings;
            // ValidationWarnings is built from Warnings by taking each Message in order, so two
            // warnings give a two-element string array. A null warnings argument throws here,
            // because Select rejects a null source.
            ValidationWarnings = warnings.Select(x => x.Message).ToArray();
        }

        /// <summary>
        /// Аналогично методу close, но без создания операций ResultSum, ResultPercentOffset, TransferFromWallet
        /// </summary>
        [DataMember(Name = "loyatyResult")]
        public LoyaltyResult LoyaltyResult { get; set; }
        [DataMember(Name = "applicableMarketingCampaignInfos")]
        public ApplicableMarketingCampaignInfo[] ApplicableMarketingCampaignInfos { get; set; }
        [DataMember(Name = "validationWarnings")]
        [Obsolete("use Warnings property instead")]
        public string[] ValidationWarnings { get; set; }
        [DataMember(Name = "warnings")]
        public WarningInfo[] Warnings { get; set; }
    }
}
