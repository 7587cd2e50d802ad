using System;
using System.Collections.Generic;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Counters of guests and wallets, including what is not yet sent to the server.
    /// </summary>
    public interface ICounterContext : IChequeCounterContext
    {
        int GetNotSentRefillCount(Guid userWalletId);

        IDictionary<CounterPeriod, TransactionsSumInfo> GetNotSentPayFromWalletTransactions(Guid userWalletId);
    }
}
