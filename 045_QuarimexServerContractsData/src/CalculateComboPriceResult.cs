/*
 * Result of a combo price calculation: a price plus the ids of the groups reported as incorrectly
 * filled. Both members can be set only inside the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data
{
    [DataContract(Name = "calculateComboPriceResult")]
    public class CalculateComboPriceResult
    {
        public CalculateComboPriceResult(decimal price, IEnumerable<Guid> incorrectGroups)
        {
            Price = price;
            // ToArray reads the sequence once, so later changes to the source do not reach this
            // result; a null sequence throws ArgumentNullException.
            IncorrectlyFilledGroups = incorrectGroups.ToArray();
        }

        [DataMember(Name = "price", IsRequired = true)]
        public decimal Price { get; private set; }

        [DataMember(Name = "incorrectlyFilledGroups", IsRequired = true)]
        public Guid[] IncorrectlyFilledGroups { get; private set; }
    }
}
