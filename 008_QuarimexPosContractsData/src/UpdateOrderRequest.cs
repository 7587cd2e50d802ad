/*
 * Request carrying an order with its delivery, marketing campaigns, coupons, manual conditions,
 * discount settings and wallet payments, keyed for caching by the order's own id. Value equality
 * lets two requests with the same content compare equal even when set-compared arrays list items
 * differently. The hash reads only the order, the delivery and the two mode enums, so the way
 * those arrays are listed cannot change it. An obsolete serialized member still accepts data under
 * its old name and forwards it into PaymentMarketingCampaigns.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using Quarimex.Pos.Contracts.Data.Deliveries;

    [DataContract(Name = "updateOrderRequest")]
    public sealed class UpdateOrderRequest : IPosCachedRequest, IOrderDependentPosCacheRequest
    {
        /// <summary>
        /// Stores every argument as given, arrays included, with no copying or null checks.
        /// dynamicDiscounts and payments default to null, and ManualConditionsActivationInfo is
        /// left unset.
        /// </summary>
        public UpdateOrderRequest(
            Order order,
            Delivery delivery,
            Guid[] paymentMarketingCampaigns,
            string[] coupons,
            Guid[] activatedManualConditions,
            ChequeGenerationMode chequeGenerationMode,
            DiscountsMode discountsMode,
            bool hasEvreRiaDiscounts = false,
            DynamicDiscount[] dynamicDiscounts = null,
            WalletPayment[] payments = null)
        {
            Order = order;
            Delivery = delivery;
            PaymentMarketingCampaigns = paymentMarketingCampaigns;
            Coupons = coupons;
            ActivatedManualConditions = activatedManualConditions;
            ChequeGenerationMode = chequeGenerationMode;
            DiscountsMode = discountsMode;
            HasEvreRiaDiscounts = hasEvreRiaDiscounts;
            DynamicDiscounts = dynamicDiscounts;
            Payments = payments;
        }

        [DataMember(Name = "order")]
        public Order Order { get; set; }

        [DataMember(Name = "delivery", IsRequired = false)]
        public Delivery Delivery { get; set; }

        /// <summary>
        /// The getter always returns null and EmitDefaultValue is false, so this member is never
        /// written out. When reading, any value under the old name is forwarded into
        /// PaymentMarketingCampaigns; if both names arrive, whichever the serializer sets last
        /// wins.
        /// </summary>
        [DataMember(Name = "applicableMarketingCampaignIds", EmitDefaultValue = false)]
        [Obsolete]
        public Guid[] ApplicableMarketingCampaignIds_obsolete
        {
            get { return null; }
            set { PaymentMarketingCampaigns = value; }
        }
        [DataMember(Name = "paymentMarketingCampaigns")]
        public Guid[] PaymentMarketingCampaigns { get; set; }

        [DataMember(Name = "coupons", IsRequired = false)]
        public string[] Coupons { get; set; }

        [DataMember(Name = "manualConditionsActivationInfo", IsRequired = false)]
        [Obsolete]
        public Dictionary<Guid, bool> ManualConditionsActivationInfo { get; internal set; }

        [DataMember(Name = "activatedManualConditions", IsRequired = false)]
        public Guid[] ActivatedManualConditions { get; set; }

        [DataMember(Name = "dynamicDiscounts", IsRequired = false)]
        public DynamicDiscount[] DynamicDiscounts { get; set; }

        [DataMember(Name = "chequeGenerationMode", IsRequired = false)]
        public ChequeGenerationMode ChequeGenerationMode { get; set; }

        [DataMember(Name = "discountsMode", IsRequired = false)]
        public DiscountsMode DiscountsMode { get; set; }

        [DataMember(Name = "hasEvreRiaDiscounts", IsRequired = false)]
        public bool HasEvreRiaDiscounts { get; set; }

        [DataMember(Name = "payments")]
        public WalletPayment[] Payments { get; set; }

        /// <summary>
        /// Both the cache RequestId and the OrderId interface member come from Order.Id, so a null
        /// Order makes either read throw NullReferenceException.
        /// </summary>
        Guid IPosCachedRequest.RequestId => Order.Id;

        private bool Equals(UpdateOrderRequest other)
        {
            // Array members other than DynamicDiscounts and Payments are compared as sets, so
            // order and duplicates do not matter: {a,b} equals {b,a,a}. DynamicDiscounts and
            // Payments are compared element by element in order.
            return Equals(Order, other.Order)
                   && Equals(Delivery, other.Delivery)
                   && PaymentMarketingCampaigns.SetEquals(other.PaymentMarketingCampaigns)
                   && Coupons.SetEquals(other.Coupons)
                   && ManualConditionsActivationInfo.SetEquals(other.ManualConditionsActivationInfo)
                   && ActivatedManualConditions.SetEquals(other.ActivatedManualConditions)
                   && ChequeGenerationMode == other.ChequeGenerationMode
                   && DiscountsMode == other.DiscountsMode
                   && HasEvreRiaDiscounts == other.HasEvreRiaDiscounts
                   && ArraysEqual(DynamicDiscounts, other.DynamicDiscounts)
                   && ArraysEqual(Payments, other.Payments);
        }

        /// <summary>
        /// A null array equals only another null array. Otherwise elements are compared in order
        /// with their own Equals, so payments [W1 10] equal [W1 10.00] because decimal equality
        /// ignores scale, but [A, B] differs from [B, A].
        /// </summary>
        private static bool ArraysEqual<T>(T[] left, T[] right)
        {
            if (left == null || right == null)
                return left == null && right == null;

            return left.SequenceEqual(right);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is UpdateOrderRequest && Equals((UpdateOrderRequest)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Leaves every array out, so equal requests whose set-compared arrays list items
                // differently still get the same hash. Requests that differ only in their arrays
                // therefore collide.
                int hashCode = Order != null ? Order.GetHashCode() : 0;
                hashCode = (hashCode * 397) ^ (Delivery != null ? Delivery.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (int)ChequeGenerationMode;
                hashCode = (hashCode * 397) ^ DiscountsMode.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(UpdateOrderRequest left, UpdateOrderRequest right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(UpdateOrderRequest left, UpdateOrderRequest right)
        {
            return !Equals(left, right);
        }

        Guid IOrderDependentPosCacheRequest.OrderId => Order.Id;
    }
}
