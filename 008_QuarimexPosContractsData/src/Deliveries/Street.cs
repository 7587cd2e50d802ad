namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Street reference of the old fronts; Address reads its name and its city's name.
    /// </summary>
    [DataContract(Name = "street")]
    public sealed class Street
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "city", IsRequired = false)]
        public City City { get; set; }

        [DataMember(Name = "deleted", IsRequired = false)]
        public bool Deleted { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
