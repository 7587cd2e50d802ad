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
        IgnoreDiscounts = 0x4
    }
}
