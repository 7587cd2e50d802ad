/*
 * Carries per-organization details of transactions in a marketing campaign as a serializable data
 * contract: organization name and ID, transaction count, campaign ID and name, and a revision
 * number.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Информация о транзакции
    /// </summary>
    [DataContract]
    public sealed class NotBoundHoldMoneyFromOrderTransactionInfo
    {
        [DataMember]
        public Guid Id { get; set; }

        [DataMember]
        public String OrganizationName { get; set; }

        [DataMember]
        public Int32 TransactionsCount { get; set; }


        [DataMember]
        public Guid OrganizationId { get; set; }
        
        /// <summary>
        /// This property has no DataMember attribute, so the data contract serializer does not
        /// write or read it; it only holds a value inside the process.
        /// </summary>
        public String AdministratorEmail { get; set; }

        /// <summary>
        /// ID'шник маркетинговой кампании
        /// </summary>
        [DataMember]
        public Guid MarketingCampaignId { get; set; }

        /// <summary>
        /// Название маркетинговой кампании
        /// </summary>
        [DataMember]
        public String MarketingCampaignName { get; set; }

        /// <summary>
        /// Ревизия
        /// </summary>
        [DataMember]
        public long Revision { get; set; }
    }
}
