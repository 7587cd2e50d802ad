/*
 * Request for programs with a single nullable flag, so a caller can send true, false or no value
 * at all.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    [DataContract]
    public class GetProgramsRequest
    {
        public GetProgramsRequest(bool? withoutMarketingCampaigns)
        {
            WithoutMarketingCampaigns = withoutMarketingCampaigns;
        }

        [DataMember(Name = "withoutMarketingCampaigns")]
        public bool? WithoutMarketingCampaigns { get; private set; }
    }
}
