using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Payments from wallets already made (or held) for the current order.
    /// </summary>
    public interface IHoldMoneyContext
    {
        decimal GetPayFromWalletTransactionsSumOrCount(ProgramType? programType, Guid? walletId, bool includeHoldSum, out decimal holdSum);
    }
}
