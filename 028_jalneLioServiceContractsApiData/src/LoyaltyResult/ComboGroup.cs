/*
 * One group of a combo: an id, a name, the products that may fill it and a SkipStep flag. Name and
 * products must be non-null, though the products array may be empty.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class ComboGroup
    {
        public ComboGroup(Guid id, string name, ComboProduct[] products, bool skipStep)
        {
            Id = id;
            Name = name ?? throw new ArgumentNullException(nameof(name));
            Products = products ?? throw new ArgumentNullException(nameof(products));
            // SkipStep is stored as given; nothing here ties it to the product list.
            SkipStep = skipStep;
        }
        
        [DataMember(Name = "id")]
        public Guid Id { get; private set; }
        
        [DataMember(Name = "name")]
        public string Name { get; private set; }

        [DataMember(Name = "products")]
        public ComboProduct[] Products { get; private set; }

        [DataMember(Name = "skipStep")]
        public bool SkipStep { get; private set; }
    }
}
