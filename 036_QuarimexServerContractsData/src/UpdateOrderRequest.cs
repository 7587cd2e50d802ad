namespace Quarimex.Server.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;
    using Quarimex.Server.Contracts.Data.Deliveries;

    /// <summary>
    /// Update Order Request
    /// </summary>
    [DataContract(Name = "updateOrderRequest")]
    public sealed class UpdateOrderRequest
    {
        /// <summary>
        /// Order to process.
        /// </summary>
        [DataMember(Name = "order")]
        public Order Order { get; set; }

        /// <summary>
        /// Delivery data (address, orderer etc.).
        /// </summary>
        [DataMember(Name = "delivery", IsRequired = false)]
        public Delivery Delivery { get; set; }

        /// <summary>
        /// Marketing campaigns that can be applied.
        /// </summary>
        [DataMember(Name = "applicableMarketingCampaignIds")]
        public Guid[] ApplicableMarketingCampaignIds { get; set; }

        /// <summary>
        /// Card codes of used coupons.
        /// </summary>
        [DataMember(Name = "coupons", IsRequired = false)]
        public string[] Coupons { get; set; }

        /// <summary>
        /// Cheque generation mode.
        /// </summary>
        [DataMember(Name = "chequeGenerationMode", IsRequired = false)]
        public ChequeGenerationMode ChequeGenerationMode { get; set; }
    }
}
