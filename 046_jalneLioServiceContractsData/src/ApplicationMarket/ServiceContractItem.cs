using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
    /// <summary>
    /// Service contract line. No member sets IsRequired, so any of them may be absent and then
    /// reads as its default. StartDate, EndDate and DueDate travel as text; this type fixes no
    /// format, so sender and reader must agree on one.
    /// </summary>
    [DataContract]
    public class ServiceContractItem
    {
        /// <summary>
        /// Идентификатор строки в услуге.
        /// </summary>
        [DataMember]
        public Guid Id { get; set; }
        /// <summary>
        /// Название продукта.
        /// </summary>
        [DataMember]
        public string ProductName { get; set; }
        /// <summary>
        /// Количество продуктов в покупке.
        /// </summary>
        [DataMember]
        public decimal ProductQuantity { get; set; }
        /// <summary>
        /// Минимальное количество покупки.
        /// </summary>
        [DataMember]
        public decimal ProductMinOrderCount { get; set; }
        /// <summary>
        /// Максимальное количество покупки.
        /// </summary>
        [DataMember]
        public decimal? ProductMaxOrderCount { get; set; }
        /// <summary>
        /// Цена продукта.
        /// </summary>
        [DataMember]
        public decimal ProductPrice { get; set; }
        /// <summary>
        /// Тип лицензии.
        /// </summary>
        [DataMember]
        public ProductLicenseType ProductLicenseType { get; set; }
        /// <summary>
        /// Статус строки услуги.
        /// </summary>
        [DataMember]
        public ServiceContractStatus Status { get; set; }
        /// <summary>
        /// Дата начала действия услуги.
        /// </summary>
        [DataMember]
        public string StartDate { get; set; }
        /// <summary>
        /// Дата окончания.
        /// </summary>
        [DataMember]
        public string EndDate { get; set; }
        /// <summary>
        /// Дата окончания, плановая.
        /// </summary>
        [DataMember]
        public string DueDate { get; set; }
    }
}
