namespace Quarimex.Pos.Contracts.Data.Deliveries
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Region reference of the old fronts; Address reads its name.
    /// </summary>
    [DataContract(Name = "region")]
    public sealed class Region
    {
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        public override string ToString()
        {
            return this.Name;
        }
    }
}
