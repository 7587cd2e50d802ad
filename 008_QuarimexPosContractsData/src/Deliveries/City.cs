/*
 * Serializable city record holding an id, a name and a deleted flag, with every member optional on
 * the wire; ToString returns the bare name, which is null when none was set.
 */
namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "city")]
    public sealed class City
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "deleted", IsRequired = false)]
        public bool Deleted { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
