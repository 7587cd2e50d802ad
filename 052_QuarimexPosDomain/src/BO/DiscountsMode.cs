namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Default is 0 and FixDiscounts is 1. Members are positional, so new ones go at the end.
    /// </summary>
    public enum DiscountsMode {
        Default,
        FixDiscounts,

        // Set by the POS services: the order asked for its discounts to be recalculated, or keeps
        // only its unconfirmed discounts.
        RefreshDiscounts,
        UnconfirmedOnly,
    }
}
