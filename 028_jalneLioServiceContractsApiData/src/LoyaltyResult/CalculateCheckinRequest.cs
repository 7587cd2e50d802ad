/*
 * Carries the input for a check-in calculation: the delivery order, an optional customer, coupon,
 * referrer and terminal group, and the campaign and manual-condition ids the caller allows. The
 * alias inside the namespace pins Customer to the type in the orders contracts namespace. All
 * properties have public setters, so the object can be filled through the constructor or member by
 * member.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliveryOrder;
using RmsApi.Contracts.Orders;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    using Customer = RmsApi.Contracts.Orders.Customer;

    [DataContract]
    public class CalculateCheckinRequest
    {
        /// <summary>
        /// Private parameterless constructor: outside code cannot create an instance without going
        /// through the public constructor.
        /// </summary>
        private CalculateCheckinRequest() { }

        public CalculateCheckinRequest(DeliveryOrder order, Customer customer, string coupon, Guid? referrerId, Guid? terminalGroupId, Guid[] availablePaymentMarketingCampaignIds, Guid[] applicableManualConditions)
        {
            // Only the order is mandatory; every other argument may be null.
            Order = order ?? throw new ArgumentNullException(nameof(order));
            Customer = customer;
            Coupon = coupon;
            ReferrerId = referrerId;
            TerminalGroupId = terminalGroupId;
            AvailablePaymentMarketingCampaignIds = availablePaymentMarketingCampaignIds;
            ApplicableManualConditions = applicableManualConditions;
        }

        [DataMember(Name = "order")]
        public DeliveryOrder Order { get; set; }

        [DataMember(Name = "customer")]
        public Customer Customer { get; set; }

        [DataMember(Name = "coupon")]
        public string Coupon { get; set; }

        [DataMember(Name = "referrerId")]
        public Guid? ReferrerId { get; set; }

        [DataMember(Name = "terminalGroupId")]
        public Guid? TerminalGroupId { get; set; }

        [DataMember(Name = "availablePaymentMarketingCampaignIds")]
        public Guid[] AvailablePaymentMarketingCampaignIds { get; set; }

        [DataMember(Name = "applicableManualConditions")]
        public Guid[] ApplicableManualConditions { get; set; }
    }
}
