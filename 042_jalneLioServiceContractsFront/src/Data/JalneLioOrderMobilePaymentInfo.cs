/*
 * Data contract for a mobile payment on an order: order id, amount paid and payment date, all
 * required on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioOrderMobilePaymentInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class JalneLioOrderMobilePaymentInfo
    {
        [DataMember(IsRequired = true)]
        public string OrderId { get; set; }

        [DataMember(IsRequired = true)]
        public decimal PaymentSum { get; set; }

        [DataMember(IsRequired = true)]
        public DateTime PaymentDate { get; set; }
    }
}
