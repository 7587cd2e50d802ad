/*
 * Request that pairs a combo's source action id with the order items chosen for each combo group.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "getComboPriceRequest")]
    public sealed class GetComboPriceRequest
    {
        [DataMember(Name = "comboSourceActionId")]
        public Guid ComboSourceActionId { get; set; }

        [DataMember(Name = "groups")]
        public ComboGroupInfo[] Groups { get; set; }

    }
}
