/*
 * Describes a delivery order as it is returned to callers: its customer, address, money totals,
 * status, lifecycle times, staff, items, guests, payments and discounts. The class is abstract.
 * Each derived contract adds its own customer member under the wire name "customer", so the same
 * set of fields can carry different customer shapes. Only members marked DataMember are
 * serialized, each under the lowercase name in its attribute. Renaming a property is harmless, but
 * changing a Name breaks the wire format. Apart from orderId, every member is optional, and absent
 * value-type members arrive as their defaults.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliverySettings.DeliveryTerminals;
using RmsApi.Contracts.Survey;
using RmsApi.Contracts.RmsSettings.OrganizationUser;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public abstract class BaseDeliveryOrderInfo
    {
        /// <summary>
        /// The only member here marked required. A contract serializer fails to read a payload that
        /// lacks orderId.
        /// </summary>
        [DataMember(IsRequired = true, Name="orderId")]
        public Guid OrderId { get; set; }

        /// <summary>
        /// Non-nullable and optional, so an absent customerId deserializes as Guid.Empty rather
        /// than null, and readers cannot tell missing from empty.
        /// </summary>
        [DataMember(IsRequired = false, Name="customerId")]
        public Guid CustomerId { get; set; }

        /// <summary>
        /// Nullable, so an absent movedDeliveryId stays null, unlike CustomerId above.
        /// </summary>
        [DataMember(IsRequired = false, Name="movedDeliveryId")]
        public Guid? MovedDeliveryId { get; set; }

        [DataMember(IsRequired = false, Name="customerName")]
        public string CustomerName { get; set; }

        [DataMember(IsRequired = false, Name="customerPhone")]
        public string CustomerPhone { get; set; }

        [DataMember(IsRequired = false, Name = "address")]
        public DeliveryAddress Address { get; set; }

        /// <summary>
        /// Still serialized as restaurantId next to organization. Both can be present, and nothing
        /// in this class reconciles them.
        /// </summary>
        [Obsolete("Используйте organization")]
        [DataMember(Name = "restaurantId")]
        public string RestaurantId { get; set; }

        [DataMember(IsRequired = false, Name = "organization")]
        public string Organization { get; set; }

        /// <summary>
        /// Sum and Discount are plain decimals, so a payload without them reads as 0, not as
        /// unknown.
        /// </summary>
        [DataMember(IsRequired = false, Name="sum")]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = false, Name="discount")]
        public decimal Discount { get; set; }

        [DataMember(IsRequired = false, Name="number")]
        public string Number { get; set; }

        /// <summary>
        /// Status and StatusCode are free strings, and no set of allowed values is enforced here.
        /// </summary>
        [DataMember(IsRequired = false, Name="status")]
        public string Status { get; set; }

        [DataMember(IsRequired = false, Name = "statusCode")]
        public string StatusCode { get; set; }

        [DataMember(IsRequired = false, Name="deliveryCancelCause")]
        public DeliveryCancelCauseInfo DeliveryCancelCause { get; set; }

        [DataMember(IsRequired = false, Name="deliveryCancelComment")]
        public string DeliveryCancelComment { get; set; }

        [DataMember(IsRequired = false, Name="courierInfo")]
        public OrderCourierInfo CourierInfo { get; set; }

        [DataMember(IsRequired = false, Name="orderLocationInfo")]
        public CoordinatesInfo OrderLocationInfo { get; set; }

        /// <summary>
        /// Every date and time in this block is a string passed through without parsing, so
        /// checking the format is left to whoever produces or reads it.
        /// </summary>
        [DataMember(IsRequired = false, Name="deliveryDate")]
        public string DeliveryDate { get; set; }

        [DataMember(IsRequired = false, Name="actualTime")]
        public string ActualTime { get; set; }

        [DataMember(IsRequired = false, Name="billTime")]
        public string BillTime { get; set; }

        [DataMember(IsRequired = false, Name="cancelTime")]
        public string CancelTime { get; set; }

        [DataMember(IsRequired = false, Name="closeTime")]
        public string CloseTime { get; set; }

        [DataMember(IsRequired = false, Name="confirmTime")]
        public string ConfirmTime { get; set; }

        [DataMember(IsRequired = false, Name="createdTime")]
        public string CreatedTime { get; set; }

        [DataMember(IsRequired = false, Name="printTime")]
        public string PrintTime { get; set; }

        [DataMember(IsRequired = false, Name="sendTime")]
        public string SendTime { get; set; }

        [DataMember(IsRequired = false, Name="comment")]
        public string Comment { get; set; }

        [DataMember(IsRequired = false, Name="problem")]
        public DeliveryProblemInfo Problem { get; set; }

        [DataMember(IsRequired = false, Name="operator")]
        public OrganizationUser Operator { get; set; }

        [DataMember(IsRequired = false, Name="conception")]
        public ConceptionInfo Conception { get; set; }

        [DataMember(IsRequired = false, Name="marketingSource")]
        public MarketingSourceInfo MarketingSource { get; set; }

        /// <summary>
        /// A non-nullable int that defaults to 0 when absent. PersonsCount below is nullable and
        /// stays null instead.
        /// </summary>
        [DataMember(IsRequired = false, Name="durationInMinutes")]
        public int DurationInMinutes { get; set; }

        [DataMember(IsRequired = false, Name="personsCount")]
        public int? PersonsCount { get; set; }

        [DataMember(IsRequired = false, Name="splitBetweenPersons")]
        public bool SplitBetweenPersons { get; set; }

        /// <summary>
        /// These collections are arrays that stay null when their key is missing, so readers must
        /// check for null before iterating.
        /// </summary>
        [DataMember(IsRequired = false, Name="items")]
        public DeliveryOrderItem[] Items { get; set; }

        [DataMember(IsRequired = false, Name="guests")]
        public DeliveryOrderGuest[] Guests { get; set; }

        [DataMember(IsRequired = false, Name="payments")]
        public DeliveryPaymentItem[] Payments { get; set; }

        [DataMember(IsRequired = false, Name="orderType")]
        public OrderTypeInfo OrderType { get; set; }

        [DataMember(IsRequired = false, Name="deliveryTerminal")]
        public DeliveryTerminalInfo DeliveryTerminal { get; set; }

        [DataMember(IsRequired = false, Name="discounts")]
        public DiscountInfo[] Discounts { get; set; }

        [DataMember(IsRequired = false, Name="midaRexCoupon")]
        public string MidaRexCoupon { get; set; }

        [DataMember(IsRequired = false, Name="customData")]
        public string CustomData { get; set; }

        [DataMember(IsRequired = false, Name="opinion")]
        public DeliveryOpinion Opinion { get; set; }

        /// <summary>
        /// Nullable like MovedDeliveryId, so a missing referrerId stays null.
        /// </summary>
        [DataMember(IsRequired = false, Name="referrerId")]
        public Guid? ReferrerId { get; set; }
    }
}
