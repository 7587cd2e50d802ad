using System;
using System.Linq;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;
	/// <summary>
	/// Базовый класс для чеков начислений/списаний из кошелька гостя.
	/// </summary>
	public abstract class RefillChequeAndNotificationBase : ChequeAndNotificationWithOrder
	{
		/// <summary>
		/// Доставка, по которой создается чек
		/// </summary>
		[PublicAPI]
		[CanBeNull]
		public Delivery Delivery { get; private set; }

		/// <summary>
		/// Кошелек с которым связан чек
		/// </summary>
		[PublicAPI]
		[NotNull]
		public Wallet Wallet { get; private set; }

		/// <summary>
		/// Сумма начислений/списаний
		/// </summary>
		/// <remarks>
		/// Если <see cref="Delivery"/> не <c>null</c>, то это сумма доставки, чтобы получить сумму без доставки - вычтите
		/// <c> Delivery.DeliverySum </c>
		/// </remarks>
		[PublicAPI]
		public decimal Sum { get; private set; }

		/// <summary>
		/// Баланс гостя в кошельке до начислений/списаний
		/// </summary>
		[PublicAPI]
		public decimal BalanceBefore { get; private set; }

		/// <summary>
		/// Баланс гостя в кошельке после начислений/списаний
		/// </summary>
		[PublicAPI]
		public decimal BalanceAfter { get; private set; }

		/// <summary>
		/// Баланс гостя в кошельке до начислений/списаний, форматированный в соответствии с форматом кошелька
		/// там будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		public string BalanceBeforeWithCurrency { get; private set; }

		/// <summary>
		/// Баланс гостя в кошельке после начислений/списаний, форматированный в соответствии с форматом кошелька,
		/// там будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		public string BalanceAfterWithCurrency { get; private set; }

		/// <summary>
		/// Сумма начислений/списаний, форматированная в соответствии с форматом кошелька, там будет добавлено значение валюты
		/// или символа бонусов.
		/// </summary>
		[PublicAPI]
		public string SumWithCurrency { get; private set; }

		/// <summary>
		/// Баланс гостя в кошельке после начислений/списаний учитывая оплату заказа
		/// </summary>
		[PublicAPI]
		[JsonProperty]
		public decimal BalanceAfterPaymentAndRefill { get; private set; }

		/// <summary>
		///  Баланс гостя в кошельке после начислений/списаний учитывая оплату заказа, форматированный в соответствии с форматом
		///  кошелька, там будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		[NotNull]
		[JsonProperty]
		public string BalanceAfterPaymentAndRefillWithCurrency { get; private set; }

		/// <summary>
		/// Создает чек без дополнительных данных, используется для случаев когда механизм основного создания
		/// чека не работает
		/// </summary>
		[UsedImplicitly]
		protected RefillChequeAndNotificationBase()
		{
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		[JsonConstructor]
		protected RefillChequeAndNotificationBase(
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
			string sumWithCurrency) : base(organization, order, guest, certificate, template)
		{
			// BalanceAfterPaymentAndRefill is not a parameter here. On deserialization it and its
			// string are set through their JsonProperty attributes after this constructor runs.
			Delivery = delivery;
			Wallet = wallet;
			Sum = sum;
			BalanceBefore = balanceBefore;
			BalanceAfter = balanceAfter;
			BalanceBeforeWithCurrency = balanceBeforeWithCurrency;
			BalanceAfterWithCurrency = balanceAfterWithCurrency;
			SumWithCurrency = sumWithCurrency;
		}

		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="guest"/> is <see langword="null" />.</exception>
		protected RefillChequeAndNotificationBase(Delivery delivery,
			decimal sum,
			[NotNull] Wallet wallet,
			[NotNull] Organization organization,
			[NotNull] Order order,
			[NotNull] Guest guest,
			[CanBeNull] Certificate certificate,
			ICounterContext counterContext,
			[NotNull] string template,
			decimal paidSum) : base(organization, order, guest, certificate, counterContext, template)
		{
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}
			// The base constructor accepts a null guest. It is required here because the starting
			// balance is read from the guest's wallets.
			if (guest == null)
			{
				throw new ArgumentNullException(nameof(guest));
			}
			Delivery = delivery;
			Wallet = wallet;
			Sum = sum;
			// Takes the balance of the first guest wallet that compares equal to this wallet by
			// ==. If the wallet is inactive or not found, the balance is 0.
			BalanceBefore = Guest?.UserWallets.FirstOrDefault(uw => uw.Wallet == wallet && wallet.IsActive)?.Balance ?? 0;
			// Sum is signed. A balance of 100 with an accrual of 25 gives 125, and a deduction
			// passed as -25 gives 75.
			BalanceAfter = BalanceBefore + Sum;
			BalanceBeforeWithCurrency = BalanceBefore.MoneyToString(wallet.ProgramType, organization.Currency, wallet.CustomBonusName);
			BalanceAfterWithCurrency = BalanceAfter.MoneyToString(wallet.ProgramType, organization.Currency, wallet.CustomBonusName);
			SumWithCurrency = sum.MoneyToString(wallet.ProgramType, organization.Currency, wallet.CustomBonusName);
			// The order amount paid by bonuses is subtracted from the balance after the refill:
			// 125 minus 40 gives 85.
			BalanceAfterPaymentAndRefill = BalanceAfter - paidSum;
			BalanceAfterPaymentAndRefillWithCurrency = BalanceAfterPaymentAndRefill.MoneyToString(wallet.ProgramType, organization.Currency, wallet.CustomBonusName);
		}
	}
}
