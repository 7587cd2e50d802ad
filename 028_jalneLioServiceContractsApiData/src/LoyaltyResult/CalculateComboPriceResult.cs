/*
 * Result of pricing a combo: the computed price and the ids of the groups reported as incorrectly
 * filled.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
    [DataContract]
    public class CalculateComboPriceResult
    {
        public CalculateComboPriceResult(decimal price, Guid[] incorrectlyFilledGroups)
        {
            Price = price;
            // Must be non-null, so having no such groups is expressed as an empty array.
            IncorrectlyFilledGroups = incorrectlyFilledGroups ?? throw new ArgumentNullException(nameof(incorrectlyFilledGroups));
        }

        [DataMember(Name = "price")]
        public decimal Price { get; private set; }

        [DataMember(Name = "incorrectlyFilledGroups")]
        public Guid[] IncorrectlyFilledGroups { get; private set; }
    }
}
