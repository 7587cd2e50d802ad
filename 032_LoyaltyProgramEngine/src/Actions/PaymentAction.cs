/*
 * Wallet payment action whose GetOperations offers at most one payment operation from the guest's
 * campaign wallet and otherwise returns no operations. It needs a guest and a wallet id and looks
 * up the balance. It then picks the online or offline limit strategy, logs the chosen setup, and
 * hands the unclaimed order items to the strategy. The settings' notification text backs the SMS,
 * webhook and Razor templates alike, and the guest cheque uses the cheque text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.Actions
{
	public class PaymentAction : BasePaymentAction, IChequeAction, ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		private static void LogInfo<T>(T context, IPaymentBalanceInfo balanceInfo, OfflineStatus offlineStatus, PaymentActionSettings paymentSettings,
			IPaymentLimitStrategy limitStrategy) where T : IOrderActionContext, IHoldMoneyContext
		{
			// The offline status and the settings append their own fields through
			// AppendToStringBuilder.
			var s = new StringBuilder(balanceInfo.Wallet.ProgramName)
				.Append(": OfflineStatus=")
				.AppendToStringBuilder(offlineStatus)
				.Append(", ProgramType=")
				.Append(balanceInfo.Wallet.ProgramType.ToName())
				.Append(", ")
				.AppendToStringBuilder(paymentSettings)
				.Append(". Payment limit strategy: ")
				.Append(limitStrategy.GetType().Name)
				.Append(".").ToString();
			
			context.Log.InfoFormat(s);
		}

		private static IPaymentLimitStrategy GetStrategy(IOrderActionContext context, OfflineStatus offlineStatus, bool isInteger, PaymentActionSettings paymentActionSettings, MarketingCampaignInfo mcInfo)
		{
			IPaymentLimitCalculator calculator = isInteger ? (IPaymentLimitCalculator)new IntegerPaymentLimitCalculator() : new SumPaymentLimitCalculator();

			// The offline strategy runs only when a status exists and reports offline; a missing
			// status counts as online.
			return offlineStatus != null && offlineStatus.IsOffline ? new OfflineLimitStrategy(paymentActionSettings, offlineStatus, context, calculator, context, mcInfo) : (IPaymentLimitStrategy)new OnlineLimitStrategy(paymentActionSettings, calculator, context);
		}

		/// <summary>
		/// Offers to pay the order from the guest's wallet of the campaign: the limit comes from the
		/// online or the offline strategy; a payment that cannot be made reports its reason.
		/// </summary>
		public IEnumerable<BaseOperation> GetOperations<T>(T context, OperationFactory factory) where T : IOrderActionContext, IHoldMoneyContext
		{
			// Without a guest or a wallet id there is no wallet to charge.
			if (context.GuestId == null || factory.WalletId == null)
			{
				return NoOperations;
			}

			var balanceInfo = context.GetBalanceInfo(context.GuestId, factory.WalletId.Value);
			if (balanceInfo == null)
			{
				return NoOperations;
			}

			var paymentSettings = InternalSettings.CurrentSettings;
			var offlineStatus = context.OfflineStatusFunc?.Invoke();
			var limitStrategy = GetStrategy(context, offlineStatus, balanceInfo.Wallet.IsInteger, paymentSettings, factory.CampaignInfo);
			LogInfo(context, balanceInfo, offlineStatus, paymentSettings, limitStrategy);

			// Items marked Claimed are left out, so the strategy limits the payment against the
			// remaining items only.
			var items = context.OrderItems.Where(i => !i.Claimed).ToList();
			var (reason, operation) = limitStrategy.GetOperation(balanceInfo, items, factory, context.Log);
			if (operation == null)
			{
				// A failure whose reason is not None is reported through the optional
				// LogEventFunc; a None reason is not reported.
				if (reason != FailedPaymentReason.None)
				{
					context.LogEventFunc?.Invoke(reason);
				}
				return NoOperations;
			}

			return new BaseOperation[] { operation };
		}

		public string GetSmsTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		/// <summary>
		/// Read from the Push settings; null when no Push settings are set.
		/// </summary>
		public Guid? SubscriptionId => InternalSettings.CurrentSettings.Push?.SubscriptionId;

		public string GetWebHookTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public string GetRazorTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.ChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return null;
		}
	}
}
