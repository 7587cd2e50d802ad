using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Описывает заказ.
    /// </summary>
    [DataContract( Name = "order" )]
    public sealed class Order
    {
        /// <summary>
        /// ID заказа.
        /// </summary>
        [DataMember( Name = "id" )]
        public Guid Id { get; set; }

        /// <summary>
        /// Сумма заказа после скидок.
        /// </summary>
        [DataMember( Name = "sumAfterDiscount" )]
        public decimal SumAfterDiscount { get; set; }

        /// <summary>
        /// Общая сумма заказа.
        /// </summary>
        [DataMember( Name = "sum" )]
        public decimal Sum { get; set; }

        /// <summary>
        /// Элементы заказа.
        /// </summary>
        [DataMember( Name = "items" )]
        public OrderItem[] Items { get; set; }

        /// <summary>
        /// Номер стола.
        /// </summary>
        [DataMember( Name = "tableNumber" )]
        public int TableNumber { get; set; }

        /// <summary>
        /// Номер заказа.
        /// </summary>
        [DataMember( Name = "number" )]
        public int Number { get; set; }

        /// <summary>
        /// Фискальный номер чека
        /// </summary>
        [DataMember( Name = "fiscalChequeNumber" )]
        public int? FiscalChequeNumber { get; set; }

        /// <summary>
        /// Число гостей, обслуживаемых по одному заказу.
        /// </summary>
        [DataMember( Name = "guestCount" )]
        public int GuestsCount { get; set; }

        /// <summary>
        /// Имя менеджера, открывшего заказ.
        /// </summary>
        [DataMember( Name = "waiterName" )]
        public string WaiterName { get; set; }

        /// <summary>
        /// Имя менеджера, закрывшего заказ.
        /// </summary>
        [DataMember( Name = "cashierName" )]
        public string CashierName { get; set; }

        /// <summary>
        /// Время открытия заказа.
        /// </summary>
        [DataMember( Name = "openTime" )]
        public DateTimeOffset OpenTime { get; set; }

        /// <summary>
        /// Время печати предчека.
        /// </summary>
        [DataMember( Name = "prechequeTime" )]
        public DateTimeOffset? PrechequeTime { get; set; }

        /// <summary>
        /// Время закрытия заказа.
        /// </summary>
        [DataMember( Name = "closeTime" )]
        public DateTimeOffset? CloseTime { get; set; }

        /// <summary>
        /// Группа ресторана, в котором открыт заказ.
        /// </summary>
        [DataMember( Name = "pointOfSaleGroupName" )]
        public string PointOfSaleGroupName { get; set; }

        /// <summary>
        /// Идентификатор группы терминала.
        /// </summary>
        [DataMember( Name = "terminalGroupId", IsRequired = false )]
        public Guid? TerminalGroupId { get; set; }

        /// <summary>
        /// Идентификатор типа заказа
        /// </summary>
        [DataMember( Name = "orderTypeId", IsRequired = false )]
        public Guid? OrderTypeId { get; set; }

        /// <summary>
        /// Название типа заказа
        /// </summary>
        [DataMember( Name = "orderTypeName", IsRequired = false )]
        public string OrderTypeName { get; set; }

    }
}
