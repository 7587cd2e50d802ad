/*
 * Certificate payment action that builds at most one wallet payment operation for the order, and
 * only when the context carries a certificate that the factory's wallet program includes.
 * GetOperations checks the certificate, then the wallet id, then the certificate balance, and
 * returns no operations at the first one that is missing. It then picks a limit strategy from the
 * offline status and the wallet's integer flag, and that strategy builds the operation. The cheque
 * and Razor template methods expose the settings' cheque text for the guest cheque only.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions.Payment;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Properties;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.Actions
{
	public class CertificatePaymentAction : BaseCertificatePaymentAction, IChequeAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			if (context.Certificate == null)
			{
				context.Log.Debug($"{nameof(context.Certificate)} is not defined: no payment.");

				return NoOperations;
			}

			var paymentActionSettings = InternalSettings.CurrentSettings;

			if (!factory.WalletId.HasValue)
			{
				context.Log.WarnFormat("Certificate {0} walletId={1}: no payment.", context.Certificate, factory.WalletId);

				return NoOperations;
			}

			var balanceInfo = context.GetCertificateBalanceInfo(context.GuestId, context.Certificate.Id, factory.WalletId.Value);

			if (balanceInfo == null)
			{
				context.Log.DebugFormat("Certificate {0} is not included into program with walletId={1}: no payment.", context.Certificate, factory.WalletId);

				return NoOperations;
			}

			// OfflineStatusFunc is optional; without it the status stays null and the online
			// strategy is chosen.
			var status = context.OfflineStatusFunc != null ? context.OfflineStatusFunc() : null;
			var strategy = GetStrategy(context, status, balanceInfo.Wallet.IsInteger, paymentActionSettings, factory.CampaignInfo);
			context.Log.InfoFormat("{0}: OfflineStatus={1}, ProgramType={2}, {3}. Payment limit strategy: {4}.", balanceInfo.Wallet.ProgramName, status, balanceInfo.Wallet.ProgramType, paymentActionSettings, strategy.GetType().Name);

			// Only the operation element of the strategy's result is used; when that element is
			// null, no operations are returned.
			var operation = strategy.GetOperation(balanceInfo, context.OrderItems, factory, context.Log, false).Item2;

			return operation == null ? NoOperations : new[] { (BaseOperation)operation };
		}

		private IPaymentLimitStrategy GetStrategy(IOrderActionContext context, OfflineStatus offlineStatus, bool isInteger, CertificatePaymentActionSettings paymentActionSettings, MarketingCampaignInfo mcInfo)
		{
			// Integer wallets get the integer calculator and all other wallets get the sum
			// calculator.
			IPaymentLimitCalculator calculator = isInteger ? (IPaymentLimitCalculator)new IntegerPaymentLimitCalculator() : new SumPaymentLimitCalculator();

			// The offline strategy runs only when a status exists and reports IsOffline; a null
			// status counts as online.
			return offlineStatus?.IsOffline == true ? new OfflineLimitStrategy(paymentActionSettings, offlineStatus, context, calculator, context, mcInfo) : (IPaymentLimitStrategy)new OnlineLimitStrategy(paymentActionSettings, calculator, context);
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.ChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return null;
		}

		public string GetRazorTemplate()
		{
			return null;
		}
	}
}
