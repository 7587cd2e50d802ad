/*
 * Outcome of an order check: an optional delivery restriction item, a problem text, an auto-assign
 * result state, a delivery duration and a delivery service product. Every member is optional.
 */
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class OrderCheckCreationResult
    {
        [DataMember(Name = "deliveryRestriction", IsRequired = false)]
        public DeliverySettings.DeliveryRestrictions.DeliveryRestrictionItem DeliveryRestriction { get; set; }

        [DataMember(Name = "problem", IsRequired = false)]
        public string Problem { get; set; }

        [DataMember(Name = "resultState", IsRequired = false)]
        public CheckDeliveryAutoAssignResult ResultState { get; set; }

        /// <summary>
        /// A long, not a nullable, so when the member is missing the duration reads as 0 minutes
        /// rather than null.
        /// </summary>
        [DataMember(Name = "deliveryDurationInMinutes", IsRequired = false)]
        public long DeliveryDurationInMinutes { get; set; }

        [DataMember(Name = "deliveryServiceProductInfo", IsRequired = false)]
        public DeliveryServiceProductInfo DeliveryServiceProductInfo { get; set; }
    }
}
