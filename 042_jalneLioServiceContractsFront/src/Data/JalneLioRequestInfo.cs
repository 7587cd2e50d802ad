/*
 * Request contract that extends the order data with a required login entry id and an optional
 * payment type code, wallet id, external transaction id and comment.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioRequestInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
	public class JalneLioRequestInfo : JalneLioOrderInfo
	{
        [DataMember(IsRequired = true)]
        public Guid LoginEntryId { get; set; }

        [DataMember(IsRequired = false)]
        public string PaymentTypeCode { get; set; }

        [DataMember(IsRequired = false)]
        public Guid WalletId { get; set; }

        [DataMember(IsRequired = false)]
        public Guid? ExternalTransactionId { get; set; }

        /// <summary>
        /// Separate from the item-level Comment on JalneLioOrderItem.
        /// </summary>
        [DataMember(IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Appends loginEntryId to the base order summary, giving for example "promo:X, orderId:Y,
        /// orderSum:10, fullSum:12, org:Z, loginEntryId:&lt;guid&gt;".
        /// </summary>
        public override string ToString()
        {
            return $"{base.ToString()}, loginEntryId:{LoginEntryId}";
        }
    }
}
