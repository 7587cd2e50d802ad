/*
 * Pair of id and name that describes a combo category; both members must be present when it is
 * deserialized.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "comboCategory")]
    public sealed class ComboCategory
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }
    }
}
