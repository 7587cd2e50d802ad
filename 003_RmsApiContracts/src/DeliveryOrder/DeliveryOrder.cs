/*
 * Describes the order submitted in a delivery request: its items, payments and combos, the
 * recipient, whether it is self-service or delivered to an address, and marketing and discount
 * inputs. Some members depend on each other. Per the notes on the members, a non-self-service
 * order needs an order type and a terminal group, and a banquet order type needs a conception.
 * None of these rules is checked here; the class only carries the values.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public class DeliveryOrder
    {
        /// <summary>
        /// Nullable, so an order without an id deserializes with Id null instead of Guid.Empty.
        /// ExternalId is a separate string key.
        /// </summary>
        [DataMember(IsRequired = false, Name="id")]
        public Guid? Id { get; set; }

        [DataMember(IsRequired = false, Name="externalId")]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = false, Name="date")]
        public string Date { get; set; }

        /// <summary>
        /// Items and PaymentItems have no IsRequired and are therefore optional. A missing key
        /// leaves the array null.
        /// </summary>
        [DataMember(Name="items")]
        public DeliveryOrderItem[] Items { get; set; }

        [DataMember(Name="paymentItems")]
        public DeliveryPaymentItem[] PaymentItems { get; set; }

        /// <summary>
        /// Искакть DeliveryOrderCombo
        /// </summary>
        [DataMember(IsRequired = false, Name="orderCombos")]
        public DeliveryOrderCombo[] OrderCombos { get; set; }

        [DataMember(Name="phone")]
        public string Phone { get; set; }

        /// <summary>
        /// Имя получателя заказа как он будет отображаться в системе.
        /// </summary>
        [DataMember(IsRequired = false, Name = "customerName")]
        public string CustomerName { get; set; }

        /// <summary>
        /// A non-nullable bool, so omitting isSelfService reads as false. That makes the order a
        /// delivery and brings the order type requirement into play.
        /// </summary>
        [DataMember(Name="isSelfService")]
        public bool IsSelfService { get; set; }

        /// <summary>
        /// Идентификатор типа заказа. Обязателен, если заказ не самовывоз (IsSelfService = false)
        /// </summary>
        [DataMember(IsRequired = false, Name="orderTypeId")]
        public Guid? OrderTypeId { get; set; }

        [DataMember(Name="address")]
        public DeliveryAddress Address { get; set; }

        [DataMember(IsRequired = false, Name="comment")]
        public string Comment { get; set; }

        /// <summary>
        /// Идентификатор концепции. Обязателен, если выбранный тип заказа является банкетом.
        /// </summary>
        [DataMember(IsRequired = false, Name="conception")]
        public string Conception { get; set; }

        [DataMember(IsRequired = false, Name="personsCount")]
        public int? PersonsCount { get; set; }

        [Obsolete("Используйте jalneLio.Service.Contracts.Api.Data.DaldeZaCommand.Source")]
        [DataMember(IsRequired = false, Name="sourceKey")]
        public string SourceKey { get; set; }

        [DataMember(IsRequired = false, Name = "fullSum")]
        public decimal FullSum { get; set; }

        [DataMember(IsRequired = false, Name="marketingSource")]
        public string MarketingSource { get; set; }

        [DataMember(IsRequired = false, Name="marketingSourceId")]
        public Guid? MarketingSourceId { get; set; }

        [DataMember(IsRequired = false, Name="discountCardTypeId")]
        public Guid? DiscountCardTypeId { get; set; }

        [DataMember(IsRequired = false, Name="discountCardSlip")]
        public string DiscountCardSlip { get; set; }

        /// <summary>
        /// Unlike the nullable DiscountCardTypeId, DiscountOrIncreaseSum defaults to 0 when absent.
        /// </summary>
        [DataMember(IsRequired = false, Name="discountOrIncreaseSum")]
        public decimal DiscountOrIncreaseSum { get; set; }

        [DataMember(IsRequired = false, Name="pointOfSaleGroupName")]
        public string PointOfSaleGroupName { get; set; }

        /// <summary>
        /// Идентификатор группы точек продаж. Если заказ не самовывоз (IsSelfService == false)
        /// </summary>
        [DataMember(IsRequired = false, Name="terminalGroupId")]
        public Guid? TerminalGroupId { get; set; }

        /// <summary>
        /// A List here, whereas requests carry the same key as an array.
        /// </summary>
        [DataMember(IsRequired = false, Name = "applicableManualConditions")]
        public List<Guid> ApplicableManualConditions { get; set; }
    }
}
