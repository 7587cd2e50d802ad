/*
 * Response wrapping a required array of MarketingSourceInfo entries under the member name
 * marketingSources.
 */
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;

namespace RmsApi.Contracts.RmsSettings
{
    [DataContract]
    public class MarketingSourcesResponse
    {
        [DataMember(Name = "marketingSources", IsRequired = true)]
        public MarketingSourceInfo[] MarketingSources { get; set; }
    }
}
