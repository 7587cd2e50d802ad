/*
 * Returns a computed combo price together with the ids of groups that were filled incorrectly.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Quarimex.Pos.Contracts.Data
{
    [DataContract(Name = "calculateComboPriceResult")]
    public class CalculateComboPriceResult
    {
        public CalculateComboPriceResult(decimal price, IEnumerable<Guid> incorrectlyFilledGroups)
        {
            this.Price = price;
            // Copies the sequence into a new list and turns null into an empty list, so after this
            // constructor the property is never null.
            this.IncorrectlyFilledGroups = new List<Guid>(incorrectlyFilledGroups ?? Array.Empty<Guid>());
        }

        [DataMember(Name = "price", IsRequired = true)]
        public decimal Price { get; private set; }

        [DataMember(Name = "incorrectlyFilledGroups", IsRequired = true)]
        public List<Guid> IncorrectlyFilledGroups { get; private set; }
    }
}
