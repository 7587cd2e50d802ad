/*
 * Describes one combo in an order by its id, name, amount, price and source id, plus a campaign
 * id.
 */
using System;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DeliveryOrderCombo
    {
        [DataMember(IsRequired = true, Name = "id")]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true, Name="name")]
        public string Name { get; set; }

        [DataMember(IsRequired = true, Name="amount")]
        public int Amount { get; set; }

        [DataMember(IsRequired = true, Name="price")]
        public decimal Price { get; set; }

        [DataMember(IsRequired = true, Name="sourceId")]
        public Guid SourceId { get; set; }

        /// <summary>
        /// The property is named MarketingCampaignId, but its wire name is programId. As a
        /// non-nullable Guid, it reads as Guid.Empty when absent.
        /// </summary>
        [DataMember(IsRequired = false, Name="programId")]
        public Guid MarketingCampaignId { get; set; }
    }
}
