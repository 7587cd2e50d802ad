/*
 * A discount sum tied to a manual condition id; both members have public setters.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class DynamicDiscount
    {
        private DynamicDiscount() { }

        public DynamicDiscount(Guid manualConditionId, decimal sum)
        {
            ManualConditionId = manualConditionId;
            Sum = sum;
        }

        [DataMember(Name = "manualConditionId")]
        public Guid ManualConditionId { get; set; }

        /// <summary>
        /// The wire key is Sum with a capital S, unlike manualConditionId.
        /// </summary>
        [DataMember(Name = "Sum")]
        public decimal Sum { get; set; }
    }
}
