/*
 * Carries receipt options for a payment: whether a receipt is needed, plus an optional phone,
 * email and settlement place.
 */
using System.Runtime.Serialization;

namespace RmsApi.Contracts.DeliveryOrder
{
    [DataContract]
    public sealed class ChequeAdditionalInfo
    {
        /// <summary>
        /// Required, so any payload that includes chequeAdditionalInfo must state needReceipt
        /// explicitly.
        /// </summary>
        [DataMember(IsRequired = true, Name="needReceipt")]
        public bool NeedReceipt { get; set; }

        [DataMember(IsRequired = false, Name="phone")]
        public string Phone { get; set; }

        [DataMember(IsRequired = false, Name="email")]
        public string Email { get; set; }

        [DataMember(IsRequired = false, Name="settlementPlace")]
        public string SettlementPlace { get; set; }
    }
}
