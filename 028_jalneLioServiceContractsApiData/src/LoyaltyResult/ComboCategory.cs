/*
 * A combo category: an id and a non-null name, both with public setters.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class ComboCategory
    {
        public ComboCategory(Guid id, string name)
        {
            Id = id;
            // A null name throws; an empty string is allowed.
            Name = name ?? throw new ArgumentNullException(nameof(name));
        }

        [DataMember(Name = "id")]
        public Guid Id { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }
    }
}
