/*
 * Check-in result with user data, loyalty result, applicable campaigns and cheque footer text.
 */
using System.Runtime.Serialization;
using System.Text.Json.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "checkinResult")]
    public sealed class CheckinResult
    {
        [DataMember(Name = "userData")]
        public UserData UserData { get; set; }

        /// <summary>
        /// The DataContract key is "loyatyResult" and the System.Text.Json key is "loyatyresult";
        /// both are names on the wire and differ in case.
        /// </summary>
        [DataMember(Name = "loyatyResult")]
        [JsonPropertyName("loyatyresult")]
        public LoyaltyResult LoyaltyResult { get; set; }

        [DataMember(Name = "applicableMarketingCampaignInfos")]
        public ApplicableMarketingCampaignInfo[] ApplicableMarketingCampaignInfos { get; set; }

        [DataMember(Name = "chequeFooter")]
        public string ChequeFooter { get; set; }
    }
}
