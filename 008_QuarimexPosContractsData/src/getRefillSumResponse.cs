/*
 * Refill sums for one order as an array of bonus program results; only the array is required, and
 * the constructor stores it as passed.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "getRefillSumResponse")]
    public class GetRefillSumResponse
    {
        public GetRefillSumResponse(Guid orderId, BonusProgramResult[] bonusProgramResults)
        {
            OrderId = orderId;
            BonusProgramResults = bonusProgramResults;
        }

        [DataMember(Name = "orderId")]
        public Guid OrderId { get; set; }

        [DataMember(Name = "bonusProgramResults", IsRequired = true)]
        public BonusProgramResult[] BonusProgramResults { get; set; }
    }
}
