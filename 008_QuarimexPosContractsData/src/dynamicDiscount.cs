/*
 * A sum tied to a manual condition id, with an empty constructor for callers that set properties
 * later and a full one.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "dynamicDiscount")]
    public sealed class DynamicDiscount
    {
        public DynamicDiscount()
        {
        }

        public DynamicDiscount(Guid manualConditionId, decimal sum)
        {
            this.ManualConditionId = manualConditionId;
            this.Sum = sum;
        }

        [DataMember(Name = "manualConditionId")]
        public Guid ManualConditionId { get; set; }

        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }
    }
}
