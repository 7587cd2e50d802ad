/*
 * Base model for paying an order from a wallet balance. The constructor requires a guest or a
 * certificate, an order and an operation. It stores the delivery, operation and wallet, and
 * precomputes three money strings from the operation's real balance and the payment sum. Each is
 * formatted with the wallet's program type and the organization's currency, then wrapped in
 * RawString so Razor writes it as-is without HTML-encoding it.
 */
using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using RazorEngine.Text;

// ReSharper disable PossibleMultipleEnumeration

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    // ReSharper disable once ArrangeTypeModifiers - for razor templates (can be enough one constructor)
    public abstract class PaymentActionChequeAndSmsBase : ChequeAndSmsWithOrder
    {
        [PublicAPI, CanBeNull]
        public Delivery Delivery { get; private set; }

        [PublicAPI, NotNull]
        public PayFromBalanceOperation PayFromWalletOperation { get; private set; }

        [PublicAPI, NotNull]
        public IEncodedString BalanceWithCurrency { get; private set; }

        [PublicAPI, NotNull]
        public Wallet Wallet { get; private set; }

        [PublicAPI, NotNull]
        public IEncodedString BalanceAfterPaymentWithCurrency { get; private set; }

        [PublicAPI, NotNull]
        public IEncodedString PaymentSumWithCurrency { get; private set; }

        protected PaymentActionChequeAndSmsBase(
            [NotNull] Organization organization, [NotNull] Order order,
            [CanBeNull] Delivery delivery, [CanBeNull] Guest guest, [CanBeNull] Certificate certificate,
            [NotNull] PayFromBalanceOperation operation, [NotNull] ICounterContext counterContext,
            decimal paymentSum, [NotNull] string template)
            : base(organization, order, guest, certificate, counterContext, template)
        {
            // A payment can belong to a certificate alone, so only the case where both the guest
            // and the certificate are missing is rejected.
            if (guest == null && certificate == null)
                throw new ArgumentException("Guest and certificate can't be both null at the same time.");

            if (order == null)
                throw new ArgumentNullException(nameof(order));

            if (operation == null)
                throw new ArgumentNullException(nameof(operation));

            Delivery = delivery;
            PayFromWalletOperation = operation;
            BalanceWithCurrency = new RawString(operation.RealBalance.MoneyToString(operation.Wallet.ProgramType, organization.Currency, false));
            Wallet = operation.Wallet;
            // The payment sum is added to the real balance, while the displayed payment is its
            // negation. For example, with RealBalance 500 and paymentSum −120, the after-balance
            // shows 380 and the payment shows 120.
            BalanceAfterPaymentWithCurrency = new RawString((operation.RealBalance + paymentSum).MoneyToString(operation.Wallet.ProgramType, organization.Currency, false));
            PaymentSumWithCurrency = new RawString((-paymentSum).MoneyToString(operation.Wallet.ProgramType, organization.Currency, false));
        }
    }
}
