/*
 * Result of a combo price calculation: the price plus the ids of groups filled incorrectly. The
 * list is created once and has no setter, so callers add to it rather than replace it.
 */
using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Operations
{
    public class CalculateComboPriceResult
    {
        public decimal Price { get; set; }

        public List<Guid> IncorrectlyFilledGroups { get { return incorrectlyFilledGroups; } }

        readonly List<Guid> incorrectlyFilledGroups = new List<Guid>();
    }
}
