/*
 * Result holding a combo price and the ids of incorrectly filled groups, both required when
 * serialized.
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
			// The sequence is copied into an array once here, and a null sequence throws from
			// ToArray.
			IncorrectlyFilledGroups = incorrectGroups.ToArray();
		}

		[DataMember(Name = "price", IsRequired = true)]
		public decimal Price { get; private set; }

		[DataMember(Name = "incorrectlyFilledGroups", IsRequired = true)]
		public Guid[] IncorrectlyFilledGroups { get; private set; }
	}
}
