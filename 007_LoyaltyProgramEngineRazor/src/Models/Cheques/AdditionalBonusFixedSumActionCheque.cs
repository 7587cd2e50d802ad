/*
 * Builds the cheque model for a fixed-sum bonus action and keeps the chequeGenerationMode
 * alongside the balances computed by RefillChequeAndNotificationBase. Create checks the engine
 * context and converts its organization, order, delivery, guest, certificate and wallet through
 * one ConvertContext. It also passes the engine context itself as the counter source. The JSON
 * constructor instead restores every balance and formatted string as stored, so nothing is
 * recomputed on deserialization.
 */
using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;
	/// <summary>
	/// Чек для простых бонусных акций
	/// </summary>
	public class AdditionalBonusFixedSumActionCheque : RefillChequeAndNotificationBase, IChequeModel
	{
		/// <summary>
		/// Режим построения цепочек
		/// </summary>
		public ChequeGenerationMode ChequeGenerationMode { get; }

		/// <summary>
		/// Создает чек без дополнительных данных, используется для случаев когда механизм основного создания
		/// чека не работает
		/// </summary>
		[UsedImplicitly]
		public AdditionalBonusFixedSumActionCheque()
		{
		}

		/// <summary>
		/// Takes all balances and formatted strings ready-made and sets no counter context. Counter
		/// or NumericCounter for a non-null guest and an allowed period therefore throws
		/// InvalidOperationException until SubstituteCounterContext supplies one.
		/// </summary>
		[JsonConstructor]
		public AdditionalBonusFixedSumActionCheque(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			[NotNull] string template,
			[CanBeNull] Delivery delivery,
			[NotNull] Wallet wallet,
			decimal sum,
			decimal balanceBefore,
			decimal balanceAfter,
			string balanceBeforeWithCurrency,
			string balanceAfterWithCurrency,
			string sumWithCurrency,
			ChequeGenerationMode chequeGenerationMode)
			: base(organization, order, guest, certificate, template: template,  delivery: delivery, wallet: wallet, sum: sum, balanceBefore: balanceBefore, balanceAfter: balanceAfter, balanceBeforeWithCurrency: balanceBeforeWithCurrency, balanceAfterWithCurrency: balanceAfterWithCurrency, sumWithCurrency: sumWithCurrency)
		{
			this.ChequeGenerationMode = chequeGenerationMode;
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="guest"/> is <see langword="null" />.</exception>
		AdditionalBonusFixedSumActionCheque(
			[NotNull] Organization organization,
			ChequeGenerationMode chequeGenerationMode,
			[NotNull] Order order,
			[CanBeNull] Delivery delivery,
			[NotNull] Guest guest,
			[CanBeNull] Certificate certificate,
			decimal sum,
			[NotNull] Wallet wallet,
			[NotNull] ICounterContext counterContext,
			[NotNull] string template,
			decimal paidSum) : base(delivery, sum, wallet, organization, order, guest, certificate, counterContext, template, paidSum)
		{
			this.ChequeGenerationMode = chequeGenerationMode;
		}

		/// <summary>
		/// Order and Guest must be present. The base constructor rejects a null guest anyway, but
		/// these checks fail earlier with an ArgumentException that names the missing member.
		/// </summary>
		[NotNull]
		public static AdditionalBonusFixedSumActionCheque Create(
			IOrderActionContext engineContext,
			[NotNull] ConvertContext convertContext,
			decimal sum,
			[NotNull] WalletInfo walletInfo,
			[NotNull] string template)
		{
			if (convertContext == null)
			{
				throw new ArgumentNullException(nameof(convertContext));
			}
			if (engineContext.Order == null)
			{
				throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));
			}
			if (engineContext.Guest == null)
			{
				throw new ArgumentException("EngineContext.Guest can't be null.", nameof(engineContext.Guest));
			}
			// The guest is converted with balances that include inactive wallets, but the base
			// takes a balance only when the passed wallet is active, and uses 0 otherwise. With
			// balance 100, sum 50 and SumPaidByBonuses 30, BalanceAfter is 150 and
			// BalanceAfterPaymentAndRefill is 120.
			return new AdditionalBonusFixedSumActionCheque(
				convertContext.ConvertOrGetConverted(engineContext.Organization),
				chequeGenerationMode: engineContext.ChequeGenerationMode.Convert(),
				order: convertContext.ConvertOrGetConverted(engineContext.Order),
				delivery: convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
				guest: convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(includeInactive: true)),
				certificate: convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
				sum: sum,
				wallet: convertContext.ConvertOrGetConverted(walletInfo),
				counterContext: engineContext,
				template: template,
				paidSum: engineContext.SumPaidByBonuses);
		}
	}
}
