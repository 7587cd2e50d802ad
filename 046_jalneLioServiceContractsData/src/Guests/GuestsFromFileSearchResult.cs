/*
 * Result of a guest search from a file: matched guest ids, a count and elapsed time as text, all
 * optional.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    /// <summary>
    /// The explicit contract name keeps the wire name fixed if the class is renamed.
    /// </summary>
    [DataContract(Name = "GuestsFromFileSearchResult")]
    public class GuestsFromFileSearchResult
    {
        [DataMember(IsRequired = false)]
        public List<Guid> GuestsIds { get; set; }

        [DataMember(IsRequired = false)]
        public int Count { get; set; }

        [DataMember(IsRequired = false)]
        public string ElapsedTime { get; set; }
    }
}
