/*
 * A sealed record about the transactions of one order in one organization and marketing campaign.
 * Only DataContract serializes it.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public sealed class NotBoundHoldMoneyFromOrderTransactionInfo
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public int TransactionsCount { get; set; }

        [DataMember]
        public Guid OrganizationId { get; set; }
        
        /// <summary>
        /// Has no DataMember attribute, so the DataContract serializer leaves it out of payloads.
        /// </summary>
        public string AdministratorEmail { get; set; }
        
        [DataMember]
        public Guid MarketingCampaignId { get; set; }
        
        [DataMember]
        public string MarketingCampaignName { get; set; }

        [DataMember]
        public long Revision { get; set; }

        [DataMember]
        public int OrderNumber { get; set; }

        [DataMember]
        public DateTime OrderOpenTime { get; set; }
    }
}
