using jalneLio.Common.Logging;
using Brarovo.Framework.Common.Currency;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// What every loyalty engine run sees: the organization, its rounding, the log and the mode.
    /// </summary>
    public interface ILoyaltyContext
    {
        ILog Log { get; }

        Organization Organization { get; }

        PriceRounder Rounder { get; }

        bool IsOffline { get; }

        DiscountsMode DiscountsMode { get; }

        /// <summary>
        /// When set, every condition of a binding is checked even after one fails.
        /// </summary>
        bool IsCheckAllConditions { get; }
    }
}
