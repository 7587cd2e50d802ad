/*
 * Builds the SMS model for paying an order with bonus points. Create checks the engine context and
 * the operation, then converts the organization, order, delivery, guest and certificate. It wraps
 * the engine's CanPayFromBalanceOperation in a Razor-side PayFromBalanceOperation. The payment sum
 * comes from the engine context's pay-from-wallet transactions for the operation's wallet. The
 * engine context also serves as the counter context. The private constructor only forwards
 * everything to PaymentActionChequeAndSmsBase, which does the formatting.
 */
using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    /// <summary>
    /// SMS-модель для действия оплаты заказа бонусными баллами
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers - for razor templates (can be enough one constructor)
    public sealed class PaymentActionSms : PaymentActionChequeAndSmsBase
    {
        private PaymentActionSms(
            [NotNull] Organization organization, [NotNull] Order order,
            [CanBeNull] Delivery delivery, [CanBeNull] Guest guest, [CanBeNull] Certificate certificate,
            [NotNull] PayFromBalanceOperation operation, ICounterContext counterContext, decimal paymentSum, [NotNull] string template)
            : base(organization, order, delivery, guest, certificate, operation, counterContext, paymentSum, template)
        {
        }

        [PublicAPI]
        public static PaymentActionSms Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext, [NotNull] CanPayFromBalanceOperation payFromBalanceOperation, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));

            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));

            // This mirrors the check in the base constructor, so the error names the engine
            // context before any conversion work is done.
            if (engineContext.Guest == null && engineContext.Certificate == null)
                throw new ArgumentException("EngineContext.Guest and EngineContext.Certificate can't be null at the same time.", nameof(engineContext.Guest));

            if (payFromBalanceOperation == null)
                throw new ArgumentNullException(nameof(payFromBalanceOperation));

            // The guest converter used here is not the null-safe variant, so a missing guest is
            // mapped to null explicitly. The payment sum is looked up by the id of the original
            // operation's wallet, and it becomes the paymentSum that the base class adds to the
            // real balance.
            return new PaymentActionSms(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                engineContext.Guest == null ? null : convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                new PayFromBalanceOperation(
                    convertContext,
                    payFromBalanceOperation,
                    sumInCurrent: null,
                    sumInRemoved: null,
                    sumInReserved: null),

				engineContext,
                engineContext.GetPayFromWalletTransactionsSumOrCount(walletId: payFromBalanceOperation.Wallet.Id),
                template);
        }
    }
}
