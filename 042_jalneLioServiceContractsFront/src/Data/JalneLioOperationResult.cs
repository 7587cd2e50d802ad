/*
 * Data contract returned after a card operation, with the card's external id, current balance,
 * bonus percent, the operation's id and sum, and cheque footer text.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "JalneLioOperationResult", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class JalneLioOperationResult
    {
        [DataMember(IsRequired = false)]
        public string CardExternalId { get; set; }

        [DataMember(IsRequired = false)]
        public decimal CurrentBalance { get; set; }

        [DataMember(IsRequired = false)]
        public decimal BonusPercent { get; set; }

        /// <summary>
        /// OperationId is the only required member, and every other field keeps its default when
        /// absent.
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OperationId { get; set; }

        [DataMember(IsRequired = false)]
        public decimal OperationSum { get; set; }

        [DataMember(IsRequired = false)]
        public string ChequeFooterXml { get; set; }
    }
}
