using System;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using System.Text;
using jalneLio.Common;
using jalneLio.Common.Enums;
using jalneLio.Common.Logging;
using Brarovo.Framework.Common.Enums;

namespace LoyaltyProgramEngine.Actions
{
	/// <summary>
	/// Pays the order from the guest wallet within the configured limits and supplies the
	/// notification, webhook and receipt templates.
	/// </summary>
	public class PaymentAction : BasePaymentAction, IChequeAction, ICustomSmsAction, ICustomWebHookAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		/// <summary>
		/// Builds the whole line with a StringBuilder and logs it in one call.
		/// </summary>
		private static void LogInfo<T>(T context, IPaymentBalanceInfo balanceInfo, OfflineStatus offlineStatus, PaymentActionSettings paymentSettings,
			IPaymentLimitStrategy limitStrategy) where T : IOrderActionContext, IHoldMoneyContext
		{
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
			
			// The built text goes in as the format string, so any braces in the program name or
			// settings text are parsed as format placeholders.
			context.Log.InfoFormat(s);
		}

		private static IPaymentLimitStrategy GetStrategy(IOrderActionContext context, OfflineStatus offlineStatus, bool isInteger, PaymentActionSettings paymentActionSettings, MarketingCampaignInfo mcInfo)
		{
			IPaymentLimitCalculator calculator = isInteger ? (IPaymentLimitCalculator)new IntegerPaymentLimitCalculator() : new SumPaymentLimitCalculator();

			// Offline status is used only when present and reporting offline; otherwise limits are
			// checked online.
			return offlineStatus != null && offlineStatus.IsOffline ? new OfflineLimitStrategy(paymentActionSettings, offlineStatus, context, calculator, context, mcInfo) : (IPaymentLimitStrategy)new OnlineLimitStrategy(paymentActionSettings, calculator, context);
		}

		public string GetSmsTemplate()
		{
			return InternalSettings.CurrentSettings.Notifications?.Text;
		}

		public Guid? SubscriptionId => InternalSettings.CurrentSettings.Push?.SubscriptionId;

		/// <summary>
		/// Webhook and Razor templates share the notification text instead of having texts of their
		/// own.
		/// </summary>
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

		/// <summary>
		/// Wallet payments print nothing on anonymous receipts.
		/// </summary>
		public string GetAnonymousChequeTemplate()
		{
			return null;
		}
	}
}
