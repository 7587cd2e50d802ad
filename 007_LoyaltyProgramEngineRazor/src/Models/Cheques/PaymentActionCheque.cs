/*
 * Builds the cheque model for a payment from a guest's wallet or a certificate balance. Create
 * validates the engine context and converts the organization, order, delivery, guest and
 * certificate through the ConvertContext. It wraps the balance operation with its day, week and
 * month limits, asks the context for the paid and held sums, and picks the refill operations
 * recorded for the same wallet. All of this goes to the private constructor, which passes it to
 * the base class with the engine context as counter context. The JSON constructor instead receives
 * every balance and currency string as a ready value.
 */
#nullable disable
namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using System;
    using System.Collections.Generic;
    using JetBrains.Annotations;
    using LoyaltyProgramEngine.Operations;
    using LoyaltyProgramEngine.Razor.Models.Data;
    using Newtonsoft.Json;

    /// <inheritdoc cref="PaymentActionChequeAndNotificationBase"/>
	public class PaymentActionCheque : PaymentActionChequeAndNotificationBase, IChequeModel
	{
		/// <summary>
		/// Holds the Razor model's own generation mode, which Create converts from the engine's
		/// enum.
		/// </summary>
		public ChequeGenerationMode ChequeGenerationMode { get; }

		[UsedImplicitly]
		protected PaymentActionCheque()
		{
		}

		/// <summary>
		/// Used when deserializing; it takes balances and currency-formatted strings as already
		/// computed values instead of deriving them from a counter context.
		/// </summary>
		[JsonConstructor]
		public PaymentActionCheque(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			[NotNull] string template,
			[CanBeNull] Delivery delivery,
			// Start - WalletInfo
			[NotNull] PayFromBalanceOperation payFromWalletOperation,
			decimal balance,
			[NotNull] string balanceWithCurrency,
			[NotNull] Wallet wallet,
			// End - WalletInfo
			decimal balanceAfterPayment,
			decimal balanceAfterPaymentAndRefill,
			[NotNull] string balanceAfterPaymentWithCurrency,
			[NotNull] string balanceAfterPaymentAndRefillWithCurrency,
			decimal paymentSum,
			[NotNull] string paymentSumWithCurrency,
			ChequeGenerationMode chequeGenerationMode)
			: base(organization, order, guest, certificate, template, delivery, payFromWalletOperation,
				balance, balanceWithCurrency, wallet, balanceAfterPayment,
				balanceAfterPaymentAndRefill,
				balanceAfterPaymentWithCurrency, balanceAfterPaymentAndRefillWithCurrency,
				paymentSum, paymentSumWithCurrency)
		{
			ChequeGenerationMode = chequeGenerationMode;
		}

		/// <summary>
		/// Called only from Create; it hands the engine context to the base class as an
		/// ICounterContext.
		/// </summary>
		private PaymentActionCheque(
			[NotNull] Organization organization,
			ChequeGenerationMode chequeGenerationMode,
			[NotNull] Order order,
			[CanBeNull] Delivery delivery,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			// Start - PayFromWalletInfo
			[NotNull] PayFromBalanceOperation operation,
			[NotNull] LoyaltyProgramEngine.Context.ICounterContext counterContext,
			decimal paymentSum,
			decimal holdSum,
			[NotNull] string template,
			[NotNull] IList<AddMoneyInWalletOperation> refillWalletOperations)
			// End - PayFromWalletInfo
			: base(organization, order, delivery, guest, certificate, operation, counterContext, paymentSum, holdSum, template, refillWalletOperations)
		{
			ChequeGenerationMode = chequeGenerationMode;
		}

		/// <summary>
		/// Factory method for <see cref="PaymentActionCheque"/>.
		/// </summary>
		/// <param name="engineContext">Const: All context properties are used.</param>
		/// <param name="convertContext">Const</param>
		/// <param name="payFromBalanceOperation">Const</param>
		/// <param name="dayLimit">Const</param>
		/// <param name="weekLimit">Const</param>
		/// <param name="monthLimit">Const</param>
		/// <param name="template">Const</param>
		[NotNull]
		internal static PaymentActionCheque
			Create(LoyaltyProgramEngine.Context.IOrderActionContext engineContext,
				[NotNull] ConvertContext convertContext,
				// Start - PayFromWalletInfo
				[NotNull] CanPayFromBalanceOperation payFromBalanceOperation, decimal? dayLimit, decimal? weekLimit, decimal? monthLimit,
				// End - PayFromWalletInfo
				[NotNull] string template)
		{
			// All checks run before any conversion, so an invalid context fails before the
			// ConvertContext is used.
			if (convertContext == null)
			{
				throw new ArgumentNullException(nameof(convertContext));
			}

			if (engineContext.Order == null)
			{
				throw new ArgumentException($"EngineContext.{nameof(engineContext.Order)} can't be null.", nameof(engineContext.Order));
			}

			// A payment cheque needs a guest or a certificate; either one alone is enough.
			if (engineContext.Guest == null && engineContext.Certificate == null)
			{
				throw new ArgumentException($"EngineContext.{nameof(engineContext.Guest)} and EngineContext.{nameof(engineContext.Certificate)} can't be null at the same time.", nameof(Guest));
			}

			if (payFromBalanceOperation == null)
			{
				throw new ArgumentNullException(nameof(payFromBalanceOperation));
			}

			var organization = convertContext.ConvertOrGetConverted(engineContext.Organization);
			var chequeGenerationMode = engineContext.ChequeGenerationMode.Convert();
			var order = convertContext.ConvertOrGetConverted(engineContext.Order);
			var delivery = convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery);
			// Guest conversion also needs the magnet cards and all balances, inactive ones
			// included, so it is only attempted when a guest exists; delivery and certificate use
			// the NullSafe variants instead.
			var guest = engineContext.Guest == null
				? null
				: convertContext.ConvertOrGetConverted(
					engineContext.Guest,
					engineContext.GetMagnetCards(),
					engineContext.GetBalanceInfos(includeInactive: true));
			var certificate = convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate);
			var operation = new PayFromBalanceOperation(convertContext, payFromBalanceOperation, dayLimit, weekLimit,
				monthLimit);
			// The sum is queried for the paying wallet's program type and id with held amounts
			// included; the held part comes back separately in holdSum.
			var paymentSum = engineContext.GetPayFromWalletTransactionsSumOrCount(payFromBalanceOperation.Wallet.ProgramType, payFromBalanceOperation.Wallet.Id, includeHoldSum: true, holdSum: out var holdSum);
			// A wallet with no recorded refills gets an empty list, so the constructor never
			// receives null.
			var refillWalletOperations = engineContext.RefillWalletOperations.TryGetValue(payFromBalanceOperation.Wallet.Id, out var refillOperations)
				? refillOperations
				: new List<AddMoneyInWalletOperation>();

			return new PaymentActionCheque(
				organization,
				chequeGenerationMode,
				order,
				delivery,
				guest,
				certificate,
				operation,
				engineContext,
				paymentSum,
				holdSum,
				template,
				refillWalletOperations
			);
		}
	}
}
