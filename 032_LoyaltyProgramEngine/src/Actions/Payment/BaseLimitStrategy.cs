using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	/// <summary>
	/// Online way of limiting a payment from a wallet: the allowed products of the action, the
	/// day/week/month limits of the wallet, the balance (unless a minus balance is allowed) and the
	/// percent of the order. The offline strategy replaces the limits with the overdraft.
	/// </summary>
	internal abstract class BaseLimitStrategy : IPaymentLimitStrategy
	{
		protected BaseLimitStrategy(IPaymentLimitCalculator calculator, ICounterContext counterContext)
		{
			Calculator = calculator;
			CounterContext = counterContext;
		}

		protected IPaymentActionSettings PaymentSettings { get; set; }

		protected IPaymentLimitCalculator Calculator { get; }

		protected ICounterContext CounterContext { get; }

		public abstract bool IsNeedCheckBalance { get; }

		public virtual (FailedPaymentReason reason, CanPayFromBalanceOperation operation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> orderItems, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false)
		{
			var allowedProducts = WildcardHelper.GetAllowedProducts(PaymentSettings.WhatToPay, PaymentSettings.MaskItems, orderItems);
			var limit = Calculator.GetTimeLimit(CounterContext, PaymentSettings, balanceInfo).ApplyOnItems(allowedProducts);
			if (IsNeedCheckBalance)
			{
				limit = Calculator.GetBalanceLimit(balanceInfo, allowedProducts, limit, PaymentSettings.ExchangeRate);
			}
			limit = Calculator.ApplyPaymentLimitPercent(limit, allowedProducts, PaymentSettings.PaymentLimitPercent);

			return factory.CreatePayFromBalanceOperation(
				balanceInfo,
				limit,
				!IsNeedCheckBalance,
				PaymentSettings.NeedVerifyGuest,
				PaymentSettings.Notifications?.UseCustomNotification ?? false,
				PaymentSettings.Notifications?.WalletNotificationType ?? default,
				PaymentSettings.ExchangeRate,
				PaymentSettings.Notifications?.Text,
				PaymentSettings.Push?.UseCustom ?? false,
				PaymentSettings.Push?.SubscriptionId,
				PaymentSettings.Push?.Text);
		}
	}
}
