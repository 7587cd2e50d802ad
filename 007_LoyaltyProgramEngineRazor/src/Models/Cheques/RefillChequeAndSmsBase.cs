/*
 * Base model for crediting a sum to a guest's wallet. The constructor requires an order and a
 * guest. It takes the starting balance from the guest's matching active wallet and derives the
 * resulting balance by adding the sum. It then formats the before balance, after balance and sum
 * as money with the wallet's program type and the organization's currency. The results are wrapped
 * in RawString so Razor outputs them unencoded.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using RazorEngine.Text;

// ReSharper disable once CheckNamespace - for razor templates (less include)

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    // ReSharper disable once ArrangeTypeModifiers - for razor templates (can be enough one constructor)
    public abstract class RefillChequeAndSmsBase : ChequeAndSmsWithOrder
    {
        [PublicAPI, CanBeNull]
        public Delivery Delivery { get; private set; }

        [PublicAPI, NotNull]
        public Wallet Wallet { get; private set; }

        [PublicAPI]
        public decimal Sum { get; private set; }

        [PublicAPI]
        public decimal BalanceBefore { get; private set; }

        [PublicAPI]
        public decimal BalanceAfter { get; private set; }

        [PublicAPI]
        public IEncodedString BalanceBeforeWithCurrency { get; private set; }

        [PublicAPI]
        public IEncodedString BalanceAfterWithCurrency { get; private set; }

        [PublicAPI]
        public IEncodedString SumWithCurrency { get; private set; }

        // ReSharper disable once TooManyArguments
        protected RefillChequeAndSmsBase(Delivery delivery, decimal sum, [NotNull] Wallet wallet,
                              [NotNull] Organization organization, [NotNull] Order order,
                              [NotNull] Guest guest, [CanBeNull] Certificate certificate, ICounterContext counterContext,
                              [NotNull] string template)
            : base(organization, order, guest, certificate, counterContext, template)
        {
            if (order == null)
                throw new ArgumentNullException(nameof(order));

            // The guest is required because the starting balance is read from its wallets.
            if (guest == null)
                throw new ArgumentNullException(nameof(guest));

            Delivery = delivery;
            Wallet = wallet;
            Sum = sum;
            // Takes the first of the guest's wallets whose Wallet equals the given one, but only
            // when that wallet is active. If the wallet is inactive or not found, the starting
            // balance is 0.
            BalanceBefore = Guest?.UserWallets.FirstOrDefault(uw => uw.Wallet == wallet && wallet.IsActive)?.Balance ?? 0m;
            // For example, a balance of 200 and a sum of 50 give 250. With no active matching
            // wallet, the after-balance equals the sum.
            BalanceAfter = BalanceBefore + Sum;
            BalanceBeforeWithCurrency = new RawString(BalanceBefore.MoneyToString(wallet.ProgramType, organization.Currency, false));
            BalanceAfterWithCurrency = new RawString(BalanceAfter.MoneyToString(wallet.ProgramType, organization.Currency, false));
            SumWithCurrency = new RawString(sum.MoneyToString(wallet.ProgramType, organization.Currency, false));
        }
    }
}
