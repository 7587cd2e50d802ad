using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Operations;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;
	/// <summary>
	/// Base for cheques about paying an order from a wallet. It holds balances before and after the
	/// payment and after refills, each also as a formatted string.
	/// </summary>
	public abstract class PaymentActionChequeAndNotificationBase : ChequeAndNotificationWithOrder
	{
		/// <summary>
		/// Доставка, по которой создается чек
		/// </summary>
		[PublicAPI]
		[CanBeNull]
		public Delivery Delivery { get; private set; }

		/// <summary>
		/// Операция расчета бонусами, с которой связан чек
		/// </summary>
		[PublicAPI]
		[NotNull]
		public PayFromBalanceOperation PayFromWalletOperation { get; private set; }

		/// <summary>
		/// Баланс кошелька, учитывая оплату
		/// </summary>
		/// /// <remarks>
		/// Если считаем режим зачислений, то это количество бонусов перед зачислением бонусов
		/// </remarks>
		[PublicAPI]
		public decimal Balance { get; private set; }

		/// <summary>
		/// Баланс кошелька, учитывая оплату и отформатированный в соответствии с форматом вывода программы лояльности гостя
		/// </summary>
		/// <remarks>
		/// Если считаем режим зачислений, то это количество бонусов перед зачислением бонусов, отформатированное в соответствии
		/// с правилами программы лояльности и валютой гостя.
		/// </remarks>
		[PublicAPI]
		[NotNull]
		public string BalanceWithCurrency { get; private set; }

		/// <summary>
		/// Кошелек, которым расчитывается гость.
		/// </summary>
		[PublicAPI]
		[NotNull]
		public Wallet Wallet { get; private set; }

		/// <summary>
		/// Значение баланса кошелька после оплаты, если есть рефилы в госте их также учитываем.
		/// </summary>
		[PublicAPI]
		public decimal BalanceAfterPayment { get; private set; }

		/// <summary>
		/// Значение баланса кошелька после оплаты и пополнения, если есть рефилы в госте их также учитываем.
		/// </summary>
		[PublicAPI]
		public decimal BalanceAfterPaymentAndRefill { get; private set; }

		/// <summary>
		/// Значение баланса кошелька после оплаты, если есть рефилы в госте их также учитываем, так же форматированное в соответствии с
		/// форматом кошелька там будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		[NotNull]
		public string BalanceAfterPaymentWithCurrency { get; private set; }

		/// <summary>
		/// Значение баланса кошелька после оплаты и пополнения, если есть рефилы в госте их также учитываем, так же форматированное в соответствии с
		/// форматом кошелька там будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		[NotNull]
		public string BalanceAfterPaymentAndRefillWithCurrency { get; private set; }

		/// <summary>
		/// Ссумма бонусов сколько было оплачено.
		/// </summary>
		[PublicAPI]
		public decimal PaymentSum { get; private set; }

		/// <summary>
		/// Ссумма бонусов сколько было оплачено, форматированное в соответствии с форматом кошелька там
		/// будет добавлено значение валюты или символа бонусов.
		/// </summary>
		[PublicAPI]
		[NotNull]
		public string PaymentSumWithCurrency { get; private set; }


		/// <summary>
		/// Создает чек без дополнительных данных, используется для случаев когда механизм основного создания
		/// чека не работает
		/// </summary>
		[UsedImplicitly]
		protected PaymentActionChequeAndNotificationBase()
		{
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		[JsonConstructor]
		protected PaymentActionChequeAndNotificationBase(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			[NotNull] string template,
			[CanBeNull] Delivery delivery,
			[NotNull] PayFromBalanceOperation payFromWalletOperation,
			decimal balance,
			[NotNull] string balanceWithCurrency,
			[NotNull] Wallet wallet,
			decimal balanceAfterPayment,
			decimal balanceAfterPaymentAndRefill,
			[NotNull] string balanceAfterPaymentWithCurrency,
			[NotNull] string balanceAfterPaymentAndRefillWithCurrency,
			decimal paymentSum,
			[NotNull] string paymentSumWithCurrency) : base(organization, order, guest, certificate, template)
		{
			// The JSON path copies stored values and derives nothing, so the amounts and their
			// strings are only as consistent as the stored data.
			this.Delivery = delivery;
			this.PayFromWalletOperation = payFromWalletOperation;
			this.Balance = balance;
			this.BalanceWithCurrency = balanceWithCurrency;
			this.Wallet = wallet;
			this.BalanceAfterPayment = balanceAfterPayment;
			this.BalanceAfterPaymentAndRefill = balanceAfterPaymentAndRefill;
			this.BalanceAfterPaymentWithCurrency = balanceAfterPaymentWithCurrency;
			this.BalanceAfterPaymentAndRefillWithCurrency = balanceAfterPaymentAndRefillWithCurrency;
			this.PaymentSum = paymentSum;
			this.PaymentSumWithCurrency = paymentSumWithCurrency;
		}

		/// <exception cref="ArgumentNullException"><paramref name="organization"/> is <see langword="null" />.</exception>
		/// <exception cref="ArgumentNullException"><paramref name="order"/> is <see langword="null" />.</exception>
		protected PaymentActionChequeAndNotificationBase(
			[NotNull] Organization organization,
			[NotNull] Order order,
			[CanBeNull] Delivery delivery,
			[CanBeNull] Guest guest,
			[CanBeNull] Certificate certificate,
			[NotNull] PayFromBalanceOperation operation,
			[NotNull] ICounterContext counterContext,
			decimal paymentSum,
			decimal holdSum,
			[NotNull] string template,
			[NotNull] IList<AddMoneyInWalletOperation> refillWalletOperations) : base(organization, order, guest, certificate, counterContext, template)
		{
			// A certificate alone is enough to build the model. Counters then read as 0 because
			// there is no guest.
			if (guest == null && certificate == null)
			{
				throw new ArgumentException("Guest and certificate can't be both null at the same time.");
			}
			if (order == null)
			{
				throw new ArgumentNullException(nameof(order));
			}
			if (operation == null)
			{
				throw new ArgumentNullException(nameof(operation));
			}
			
			// The custom bonus name is read once and used for all four formatted strings.
			var customBonusName = operation.Wallet.CustomBonusName;

			this.Delivery = delivery;
			this.PayFromWalletOperation = operation;
			this.Balance = operation.RealBalance;
			this.BalanceWithCurrency = this.Balance.MoneyToString(operation.Wallet.ProgramType, organization.Currency, customBonusName);
			this.Wallet = operation.Wallet;
			// paymentSum is added, so a payment comes in as a negative amount: balance 500 and
			// paymentSum -120 give 380.
			this.BalanceAfterPayment = operation.RealBalance + paymentSum;
			this.BalanceAfterPaymentWithCurrency = this.BalanceAfterPayment.MoneyToString(operation.Wallet.ProgramType, organization.Currency, customBonusName);
			// Refill sums are added on top of that: 380 plus refills of 30 and 20 gives 430. An
			// empty list adds 0.
			this.BalanceAfterPaymentAndRefill = operation.RealBalance + paymentSum + refillWalletOperations.Sum(o => o.Sum);
			this.BalanceAfterPaymentAndRefillWithCurrency = this.BalanceAfterPaymentAndRefill.MoneyToString(operation.Wallet.ProgramType, organization.Currency, customBonusName);
			// The sign is flipped for display, so paymentSum -120 is stored as PaymentSum 120.
			this.PaymentSum = -paymentSum;
			// The formatted string also subtracts holdSum, so it can differ from PaymentSum: 120
			// with a hold of 20 is shown as 100.
			this.PaymentSumWithCurrency = (this.PaymentSum - holdSum).MoneyToString(operation.Wallet.ProgramType, organization.Currency, customBonusName);
		}
	}
}
