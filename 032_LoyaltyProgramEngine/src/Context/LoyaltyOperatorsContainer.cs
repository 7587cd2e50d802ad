/*
 * Groups the operators the loyalty engine works through: wallet, transactions, magnet cards,
 * custom counter settings and three counter operators. Two counter operators are keyed by
 * CounterMetric (guest and user wallet) and one by Guid (guest loyalty). The constructor stores
 * each reference as passed, and all properties are get-only, so the set is fixed for the
 * container's lifetime.
 */
using jalneLio.Common.Enums;
using System;
using LoyaltyProgramEngine.Context.OperatorInterfaces;

namespace LoyaltyProgramEngine.Context
{
	public class LoyaltyOperatorsContainer : ILoyaltyOperatorsContainer
	{
		public LoyaltyOperatorsContainer(IWalletOperator walletOperator,
			ITransactionsOperator transactionsOperator,
			ICounterOperator<CounterMetric, decimal> counterGuestOperator,
			ICounterOperator<Guid, decimal> counterGuestLoyaltyOperator,
			ICounterOperator<CounterMetric, decimal> counterUserWalletOperator,
			ICustomCounterSettingsOperator customCounterSettingsOperator,
			IMagnetCardOperator magnetCardOperator)
		{
			this.MagnetCardOperator = magnetCardOperator;
			this.WalletOperator = walletOperator;
			this.TransactionsOperator = transactionsOperator;
			// counterGuestOperator and counterUserWalletOperator share one type, so swapping these
			// two arguments still compiles; keep the parameter order.
			this.CounterGuestOperator = counterGuestOperator;
			this.CounterGuestLoyaltyOperator = counterGuestLoyaltyOperator;
			this.CounterUserWalletOperator = counterUserWalletOperator;
			this.CustomCounterSettingsOperator = customCounterSettingsOperator;
		}

		public IMagnetCardOperator MagnetCardOperator { get; }

		public IWalletOperator WalletOperator
		{
			get;
		}

		public ITransactionsOperator TransactionsOperator
		{
			get;
		}

		public ICounterOperator<CounterMetric, decimal> CounterGuestOperator
		{
			get;
		}

		public ICounterOperator<Guid, decimal> CounterGuestLoyaltyOperator
		{
			get;
		}

		public ICounterOperator<CounterMetric, decimal> CounterUserWalletOperator
		{
			get;
		}

		public ICustomCounterSettingsOperator CustomCounterSettingsOperator
		{
			get;
		}
	}
}
