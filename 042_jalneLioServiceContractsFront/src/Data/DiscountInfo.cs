/*
 * Data contract for one discount: its name, threshold name and DiscountType, plus a ratio and a
 * sum.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
	[DataContract(Name = "DiscountInfo", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class DiscountInfo
    {
        [DataMember(IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        public string ThresholdName { get; set; }

        [DataMember(IsRequired = true)]
        public DiscountType Type { get; set; }

        /// <summary>
        /// Ratio and Sum are optional, and when absent they stay at decimal zero, so a zero value
        /// can't be told apart from a missing one.
        /// </summary>
        [DataMember(IsRequired = false)]
        public decimal Ratio { get; set; }

        [DataMember(IsRequired = false)]
        public decimal Sum { get; set; }
    }
}
