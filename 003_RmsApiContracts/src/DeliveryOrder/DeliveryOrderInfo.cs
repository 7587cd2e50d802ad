/*
 * The concrete delivery order read model. It inherits every order field from BaseDeliveryOrderInfo
 * and adds a Customer serialized under the key customer. An instance can be created empty and
 * filled property by property, or built in one step through the long constructor. That constructor
 * takes one argument per member, in the order the base class declares them, followed by customer.
 */
using System;
using System.Runtime.Serialization;
using RmsApi.Contracts.DeliverySettings.DeliveryTerminals;
using RmsApi.Contracts.RmsSettings.OrganizationUser;
using RmsApi.Contracts.Orders;
using RmsApi.Contracts.Survey;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class DeliveryOrderInfo : BaseDeliveryOrderInfo
    {
        /// <summary>
        /// Needed alongside the full constructor so that callers can create an empty instance and
        /// set properties one by one. Declaring any other constructor removes the implicit
        /// parameterless one.
        /// </summary>
        public DeliveryOrderInfo() {}

        /// <summary>
        /// Copies each argument into the property of the same name with no checks, defaults or null
        /// handling, so nulls and Guid.Empty pass through unchanged. Arrays are stored by
        /// reference, so later changes to a caller's array show up in this object. When a member is
        /// added to the base class, this parameter list and the assignments must be extended by
        /// hand, or the new member stays at its default.
        /// </summary>
        public DeliveryOrderInfo(Guid orderId, Guid customerId, Guid? movedDeliveryId, string customerName,
            string customerPhone, DeliveryAddress address, string restaurantId, string organization, decimal sum,
            decimal discount, string number, string status, string statusCode,
            DeliveryCancelCauseInfo deliveryCancelCause, string deliveryCancelComment, OrderCourierInfo courierInfo,
            CoordinatesInfo orderLocationInfo, string deliveryDate, string actualTime,
            string billTime, string cancelTime, string closeTime, string confirmTime, string createdTime,
            string printTime, string sendTime, string comment, DeliveryProblemInfo problem, OrganizationUser @operator,
            ConceptionInfo conception, MarketingSourceInfo marketingSource,
            int durationInMinutes, int? personsCount, bool splitBetweenPersons, DeliveryOrderItem[] items,
            DeliveryOrderGuest[] guests, DeliveryPaymentItem[] payments, OrderTypeInfo orderType,
            DeliveryTerminalInfo deliveryTerminal, DiscountInfo[] discounts, string midaRexCoupon, string customData,
            DeliveryOpinion opinion, Guid? referrerId, Customer customer)
        {
            OrderId = orderId;
            CustomerId = customerId;
            MovedDeliveryId = movedDeliveryId;
            CustomerName = customerName;
            CustomerPhone = customerPhone;
            Address = address;
            RestaurantId = restaurantId;
            Organization = organization;
            Sum = sum;
            Discount = discount;
            Number = number;
            Status = status;
            StatusCode = statusCode;
            DeliveryCancelCause = deliveryCancelCause;
            DeliveryCancelComment = deliveryCancelComment;
            CourierInfo = courierInfo;
            OrderLocationInfo = orderLocationInfo;
            DeliveryDate = deliveryDate;
            ActualTime = actualTime;
            BillTime = billTime;
            CancelTime = cancelTime;
            CloseTime = closeTime;
            ConfirmTime = confirmTime;
            CreatedTime = createdTime;
            PrintTime = printTime;
            SendTime = sendTime;
            Comment = comment;
            Problem = problem;
            Operator = @operator;
            Conception = conception;
            MarketingSource = marketingSource;
            DurationInMinutes = durationInMinutes;
            PersonsCount = personsCount;
            SplitBetweenPersons = splitBetweenPersons;
            Items = items;
            Guests = guests;
            Payments = payments;
            OrderType = orderType;
            DeliveryTerminal = deliveryTerminal;
            Discounts = discounts;
            MidaRexCoupon = midaRexCoupon;
            CustomData = customData;
            Opinion = opinion;
            ReferrerId = referrerId;
            Customer = customer;
        }

        [DataMember(IsRequired = false, Name="customer")]
        public Customer Customer { get; set; }
    }
}
