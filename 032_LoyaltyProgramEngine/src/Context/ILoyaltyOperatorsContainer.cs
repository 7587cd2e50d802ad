using System;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context.OperatorInterfaces;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// The operators through which the engine reads the data of the point of sale.
    /// </summary>
    public interface ILoyaltyOperatorsContainer
    {
        IMagnetCardOperator MagnetCardOperator { get; }

        IWalletOperator WalletOperator { get; }

        ITransactionsOperator TransactionsOperator { get; }

        ICounterOperator<CounterMetric, decimal> CounterGuestOperator { get; }

        ICounterOperator<Guid, decimal> CounterGuestLoyaltyOperator { get; }

        ICounterOperator<CounterMetric, decimal> CounterUserWalletOperator { get; }

        ICustomCounterSettingsOperator CustomCounterSettingsOperator { get; }
    }
}
