using System;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Flags combine bitwise, and None (0) means that no flag is set.
    /// </summary>
    [Flags]
    public enum DiscountsMode
    {
        None = 0x0,
        FixDiscounts = 0x1,
        UnfixDiscounts = 0x2,
        IgnoreDiscounts = 0x4,

        // Set by the POS from the request (discounts go through whole) and from an order kept
        // for confirmation only.
        Transit = 0x8,
        UnconfirmedOnly = 0x10
    }
}
