/*
 * Pairs a rank name with a percent and a minimal sum, both decimals, and is serialized by
 * DataContract only.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class GuestRankSetting
    {
        /// <summary>
        /// This is the only optional member, so a payload without rankId still deserializes and
        /// leaves the property at its default.
        /// </summary>
        [DataMember(Name = "rankId", IsRequired = false)]
        public Guid RankId { get; set; }

        [DataMember(Name = "rankName", IsRequired = true)]
        public string RankName { get; set; }

        [DataMember(Name = "percent", IsRequired = true)]
        public decimal Percent { get; set; }

        [DataMember(Name = "minimalSum", IsRequired = true)]
        public decimal MinimalSum { get; set; }
    }
}
