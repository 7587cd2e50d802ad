/*
 * Data contract for a city, sent under the lowercase wire names id, name and deleted, all
 * required, with a soft-delete flag.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract(Name = "City", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class City
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "deleted", IsRequired = true)]
        public bool Deleted { get; set; }

        public override string ToString()
        {
            // ToString returns only Name, so a city shows as its name, or as null when Name is
            // unset.
            return Name;
        }
    }
}
