/*
 * Data contract for a region, with a required id and name under lowercase wire names.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    [DataContract(Name = "Region", Namespace = "Brarovo.Card.Presentation.DTO")]
    public class Region
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        /// <summary>
        /// ToString returns just Name, so a region shows as its name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
