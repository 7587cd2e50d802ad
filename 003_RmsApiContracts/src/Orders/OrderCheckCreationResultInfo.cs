/*
 * Same shape as OrderCheckCreationResult, except that the restriction is a
 * DeliveryRestrictionItemInfo and the result state is sent under a different member name.
 */
using System.Runtime.Serialization;
using daldeZa.Common.DateTimeIsoSerializers;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.Orders
{
    [DataContract]
    public class OrderCheckCreationResultInfo
    {
        [DataMember(Name = "deliveryRestriction", IsRequired = false)]
        public DeliverySettings.DeliveryRestrictions.DeliveryRestrictionItemInfo DeliveryRestriction { get; set; }

        [DataMember(Name = "problem", IsRequired = false)]
        public string Problem { get; set; }

        /// <summary>
        /// Only the wire name, resultStateId, differs from OrderCheckCreationResult; the property
        /// name and type are the same.
        /// </summary>
        [DataMember(Name = "resultStateId", IsRequired = false)]
        public CheckDeliveryAutoAssignResult ResultState { get; set; }

        [DataMember(Name = "deliveryDurationInMinutes", IsRequired = false)]
        public long DeliveryDurationInMinutes { get; set; }

        [DataMember(Name = "deliveryServiceProductInfo", IsRequired = false)]
        public DeliveryServiceProductInfo DeliveryServiceProductInfo { get; set; }
    }
}
