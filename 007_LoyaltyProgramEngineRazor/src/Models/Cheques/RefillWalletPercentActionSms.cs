/*
 * Builds the SMS model for a percentage-based wallet refill. Like the fixed-sum model, Create
 * checks that the order and guest exist, converts the context objects, and lets
 * RefillChequeAndSmsBase compute the balances from operation.Sum. In addition, it carries the
 * refill percent for templates to display. The percent is stored as given and is not used to
 * compute the sum here.
 */
using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Helpers;
using LoyaltyProgramEngine.Razor.Models.Data;
using LoyaltyProgramEngine.WalletOperations;
using RazorEngine.Text;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    // ReSharper disable once ArrangeTypeModifiers
    public sealed class RefillWalletPercentActionSms : RefillChequeAndSmsBase
    {
        // PublicAPI because of template usage
        [PublicAPI]
        public decimal Percent { get; private set; }

        private RefillWalletPercentActionSms(
            [NotNull] Organization organization,
            [NotNull] Order order, [CanBeNull] Delivery delivery,
            [NotNull] Guest guest, [CanBeNull] Certificate certificate,
            decimal sum, decimal percent, [NotNull] Wallet wallet, ICounterContext counterContext,
            [NotNull] string template)
            : base(delivery, sum, wallet, organization, order, guest, certificate, counterContext, template)
        {
            // Set after the base constructor has computed the balances, since it plays no part in
            // them.
            Percent = percent;
        }

        // ReSharper disable once InconsistentNaming
        [NotNull]
        public static RefillWalletPercentActionSms Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext, [NotNull] ICustomSmsOperation operation, decimal refillPercent, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));

            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));

            // The guest must exist because the base constructor throws without one and needs the
            // guest's wallets for the starting balance.
            if (engineContext.Guest == null)
                throw new ArgumentException("EngineContext.Guest can't be null.", nameof(engineContext.Guest));
            
            // The arguments follow this class's constructor order. That constructor then reorders
            // them for the base, which takes the delivery, sum and wallet first.
            return new RefillWalletPercentActionSms(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                operation.Sum,
                refillPercent,
                convertContext.ConvertOrGetConverted(operation.Wallet),
                engineContext,
                template);
        }
    }
}
