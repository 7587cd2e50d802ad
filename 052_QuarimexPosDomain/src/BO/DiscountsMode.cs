namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Default is 0 and FixDiscounts is 1. Members are positional, so new ones go at the end.
    /// </summary>
    public enum DiscountsMode {
        Default,
        FixDiscounts,
    }
}
