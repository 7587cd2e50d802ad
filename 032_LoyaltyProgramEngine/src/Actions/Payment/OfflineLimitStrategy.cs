/*
 * Builds the pay-from-balance operation when the point of sale is offline, using the campaign's
 * overdraft limit from the overdraft context. A zero overdraft or an unsupported offline period
 * fails the payment. With no overdraft limit and no hold from the POS, the base strategy handles
 * it. Otherwise the overdraft minus what was already paid offline is spread over the allowed
 * items, capped by the payment-limit percent, and passed to the factory as an operation.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Exceptions;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	internal sealed class OfflineLimitStrategy : BaseLimitStrategy
	{
		private readonly MarketingCampaignInfo currentMarketingCampaignInfo;

		private OfflineStatus Status { get; }

		private IOverdraftContext OverdraftContext { get; }

		public OfflineLimitStrategy(
			IPaymentActionSettings paymentSettings,
			OfflineStatus status,
			IOverdraftContext overdraftContext,
			IPaymentLimitCalculator calculator,
			ICounterContext counterContext,
			MarketingCampaignInfo mcInfo) : base(calculator, counterContext)
		{
			PaymentSettings = paymentSettings;
			Status = status;
			OverdraftContext = overdraftContext;
			currentMarketingCampaignInfo = mcInfo;
		}

		/// <summary>
		/// A balance check is needed only when the campaign has an overdraft limit.
		/// </summary>
		public override bool IsNeedCheckBalance => OverdraftContext.GetOverdraftLimit(currentMarketingCampaignInfo) != null;

		public override (FailedPaymentReason reason, CanPayFromBalanceOperation operation) GetOperation(IPaymentBalanceInfo balanceInfo, ICollection<LoyaltyOrderItem> orderItems, IPaymentOperationFactory factory, ILog log, bool isHoldFromPos = false)
		{
			// This value serves as an effectively unbounded overdraft when the hold comes from the
			// POS.
			var currentOverdraftSum = int.MaxValue;

			// This check runs before the hold flag is looked at. So a zero overdraft or an
			// unsupported offline period also fails a POS hold, and no operation is returned.
			if ((OverdraftContext.GetOverdraftLimit(currentMarketingCampaignInfo) == 0) || Status.IsOfflineNotSupported)
			{
				log.InfoFormat("Overdraft mode {0}, offline status {1}. Payment cannot be done.", OverdraftContext.GetOverdraftLimit(currentMarketingCampaignInfo), Status);
				return (FailedPaymentReason.PosOffline, null);
			}

			var overdraftSum = isHoldFromPos
				? currentOverdraftSum
				: OverdraftContext.GetOverdraftLimit(currentMarketingCampaignInfo);

			// Without a POS hold and with no overdraft limit, the payment follows the base
			// strategy.
			if (!isHoldFromPos && OverdraftContext.GetOverdraftLimit(currentMarketingCampaignInfo) == null)
				return base.GetOperation(balanceInfo, orderItems, factory, log, isHoldFromPos);

			if (overdraftSum == null)
				throw new LoyaltyProgramEngineException("Incorrect overdraft settings: sum can not be null while mode is EnabledWithLimit");

			// Only order items matched by WhatToPay and the mask items are payable, and the
			// overdraft is distributed over those alone.
			var allowedProducts = WildcardHelper.GetAllowedProducts(PaymentSettings.WhatToPay, PaymentSettings.MaskItems, orderItems);
			var limit = GetOverdraftLimit(allowedProducts, overdraftSum.Value, CounterContext, balanceInfo.Id, log);
			limit = Calculator.ApplyPaymentLimitPercent(limit, allowedProducts, PaymentSettings.PaymentLimitPercent);

			// The third argument is false here. Notification and push values fall back to false,
			// default or null when those settings sections are absent.
			return factory.CreatePayFromBalanceOperation(
				balanceInfo,
				limit,
				false,
				PaymentSettings.NeedVerifyGuest,
				PaymentSettings.Notifications?.UseCustomNotification ?? false,
				PaymentSettings.Notifications?.WalletNotificationType ?? default,
				PaymentSettings.ExchangeRate,
				PaymentSettings.Notifications?.Text,
				PaymentSettings.Push?.UseCustom ?? false,
				PaymentSettings.Push?.SubscriptionId,
				PaymentSettings.Push?.Text);
		}

		private PaymentLimit GetOverdraftLimit(ICollection<LoyaltyOrderItem> allowedProducts, decimal overdraftSum, ICounterContext counterContext,
			Guid userWalletId, ILog log)
		{
			// What was already paid offline comes from the not-sent entry stored under the period
			// enum's default value. The calculator subtracts it from the overdraft sum before the
			// result is spread over the items.
			counterContext.GetNotSentPayFromWalletTransactions(userWalletId).TryGetValue(default(jalneLio.Common.Enums.CounterPeriod), out var paidOfflineInfo);

			return Calculator
				.GetOverdraftLimit(overdraftSum, paidOfflineInfo, log)
				.ApplyOnItems(allowedProducts);
		}
	}
}
