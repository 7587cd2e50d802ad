/*
 * Data contract for a street, with lowercase wire names, a required id and name, and a link to its
 * city.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract(Name = "Street", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class Street
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// CityId and Deleted are optional, so when absent they stay Guid.Empty and false.
        /// </summary>
        [DataMember(Name = "cityId", IsRequired = false)]
        public Guid CityId { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        [DataMember(Name = "deleted", IsRequired = false)]
        public bool Deleted { get; set; }

        /// <summary>
        /// ToString returns only the street name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
