using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	/// <summary>
	/// One payment within an order.
	/// </summary>
	[DataContract(Name = "PaymentItem", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class PaymentItem
    {
        [DataMember(IsRequired = false)]
        public Guid Id { get; set; }

        /// <summary>
        /// Код (идентификатор) типа оплаты, id 
        /// </summary>
        [DataMember(IsRequired = true)]
        public string PaymentTypeCode { get; set; }

        /// <summary>
        /// Required, so a payment always carries an explicit sum.
        /// </summary>
        [DataMember(IsRequired = true)]
        public decimal Sum { get; set; }

        /// <summary>
        /// Логическое значение, определяющее, получена ли данная оплата ресторратором (true) или экстерносом (false)
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool IsReceived { get; set; }
    }
}
