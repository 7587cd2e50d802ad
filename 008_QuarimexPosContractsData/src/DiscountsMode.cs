using System;

namespace Quarimex.Pos.Contracts.Data
{
	/// <summary>
	/// What the till asks of the discounts of an order; the flags combine.
	/// </summary>
	[Flags]
	public enum DiscountsMode
	{
		Undefined = 0,
		Apply = 0x1,
		RefreshDiscounts = 0x2,
		Transit = 0x4
	}
}
