using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Payment limits that apply on the terminal.
    /// </summary>
    [DataContract(Name = "frontSettings")]
    public sealed class FrontSettings
    {
        /// <summary>
        /// Maximum share of the check that can be paid from bonuses.
        /// </summary>
        [DataMember(Name = "maxPaymentPercent")]
        public decimal MaxPaymentPercent { get; set; }

        [DataMember(Name = "requiredChequeSum")]
        public decimal RequiredChequeSum { get; set; }

        /// <summary>
        /// Minimal amoutn on every program to allow the oparation.
        /// </summary>
        [DataMember(Name = "minBalanceForPayment")]
        public decimal MinBalanceForPayment { get; set; }
    }
}
