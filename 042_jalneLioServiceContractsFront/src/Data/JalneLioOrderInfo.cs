using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	/// <summary>
	/// Order sent from the terminal. Every member is optional, so the receiver must cope with null
	/// Items, null PaymentItems and a null Delivery.
	/// </summary>
	[DataContract(Name = "JalneLioOrderInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
	public class JalneLioOrderInfo
	{
        [DataMember(IsRequired = false)]
        public string PromoCode { get; set; }

        [DataMember(IsRequired = false)]
        public string OrderId { get; set; }

        /// <summary>
        /// Sum and FullSum are separate values; ToString logs both so they can be told apart.
        /// </summary>
        [DataMember(IsRequired = false)]
        public decimal Sum { get; set; }

        [DataMember(IsRequired = false)]
        public decimal FullSum { get; set; }

        [DataMember(IsRequired = false)]
        public string OrganizationExternalId { get; set; }

        [DataMember(IsRequired = false)]
        public Delivery Delivery { get; set; }

        [DataMember(IsRequired = false)]
        public IList<JalneLioOrderItem> Items { get; set; }

        [DataMember(IsRequired = false)]
        public IList<PaymentItem> PaymentItems { get; set; }

        /// <summary>
        /// Название секции ресторанного зала, в которой рассчитывают заказ.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string RestarauntSectionName { get; set; }

        /// <summary>
        /// Номер стола, за которым обслуживают заказ.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int TableNumber { get; set; }

        /// <summary>
        /// Порядковый номер заказа.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int Number { get; set; }

        /// <summary>
        /// Фискальный номер чека, созданного в момент пробития заказа в фискальном регистраторе.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? FiscalChequeNumber { get; set; }

        /// <summary>
        /// Количество гостей в заказе.
        /// </summary>
        [DataMember(IsRequired = false)]
        public int GuestsCount { get; set; }

        /// <summary>
        /// Имя официанта, обслуживающего заказ.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string WaiterName { get; set; }

        /// <summary>
        /// Имя кассира,
        /// </summary>
        [DataMember(IsRequired = false)]
        public string CashierName { get; set; }

        /// <summary>
        /// Время открытия заказа.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset OpenTime { get; set; }

        /// <summary>
        /// Время закрытия заказа пречеком.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? PrechequeTime { get; set; }

        /// <summary>
        /// Время закрытия заказа.
        /// </summary>
        [DataMember(IsRequired = false)]
        public DateTimeOffset? CloseTime { get; set; }

        /// <summary>
        /// Тип заказа.
        /// </summary>
        [DataMember(IsRequired = false)]
        public JalneLioOrderType OrderType { get; set; }

        /// <summary>
        /// Предлагаемая концепция обслуживания.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Conception { get; set; }

        /// <summary>
        /// Информация о действующих скидках в xml-формате.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string DiscountsInfo { get; set; }
        /// <summary>
        /// оператор заказа
        /// </summary>
        [DataMember(IsRequired = false)]
        public string OperatorName { get; set; }

	    /// <summary>
	    /// Nullable, so an order with no terminal is sent as null rather than an empty Guid.
	    /// </summary>
	    [DataMember(IsRequired = false)]
	    public Guid? TerminalId { get; set; }

	    /// <summary>
	    /// Logs only identifiers and totals. Items, payments and names are left out of the log
	    /// text.
	    /// </summary>
	    public override string ToString()
		{
			return $"promo:{PromoCode}, orderId:{OrderId}, orderSum:{Sum}, fullSum:{FullSum}, org:{OrganizationExternalId}";
		}
	}
}
