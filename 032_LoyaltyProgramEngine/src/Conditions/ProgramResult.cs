/*
 * Carries a program outcome: a free-product count and earlier order items. GetEmpty returns a
 * count of zero with a non-null empty list.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Client;

namespace LoyaltyProgramEngine.Conditions
{
	public sealed class ProgramResult
	{
		public int FreeProductCount { get; set; }
		public List<ProductInfo> PrevOrderItems { get; set; }

		public static ProgramResult GetEmpty()
		{
			return new ProgramResult
			{
				FreeProductCount = 0,
				PrevOrderItems = new List<ProductInfo>()
			};
		}
	}
}
