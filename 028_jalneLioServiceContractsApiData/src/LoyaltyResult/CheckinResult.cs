/*
 * Wraps a check-in outcome: the loyalty result, the payments that can be used and the validation
 * warnings. The constructor rejects null for each of the three.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CheckinResult
    {
        /// <summary>
        /// Second name for LoyatyResult; it has no DataMember, so it is not serialized and only
        /// gives code another way to read the same value.
        /// </summary>
        public LoyaltyResult LoyaltyResult => LoyatyResult;

        public CheckinResult(LoyaltyResult loyatyResult, AvailablePayment[] availablePayments, string[] validationWarnings)
        {
            LoyatyResult = loyatyResult ?? throw new ArgumentNullException(nameof(loyatyResult));
            AvailablePayments = availablePayments ?? throw new ArgumentNullException(nameof(availablePayments));
            ValidationWarnings = validationWarnings ?? throw new ArgumentNullException(nameof(validationWarnings));
        }

        [DataMember(Name = "loyatyResult")]
        public LoyaltyResult LoyatyResult { get; private set; }

        [DataMember(Name = "availablePayments")]
        public AvailablePayment[] AvailablePayments { get; private set; }

        [DataMember(Name = "validationWarnings")]
        public string[] ValidationWarnings { get; private set; }
    }
}
