using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;

    /// <summary>
    /// Model of the SMS, push or web hook about a payment from the guest's wallet.
    /// </summary>
    public class PaymentActionNotification : PaymentActionChequeAndNotificationBase
    {
        /// <summary>
        /// Creates the model without data: a compiled template derives from this type and is
        /// created through this constructor.
        /// </summary>
        [UsedImplicitly]
        public PaymentActionNotification()
        {
        }

        /// <summary>
        /// Private, so instances that carry data come only from Create.
        /// </summary>
        private PaymentActionNotification(
            [NotNull] Organization organization, [NotNull] Order order, [CanBeNull] Delivery delivery,
            [CanBeNull] Guest guest, [CanBeNull] Certificate certificate, [NotNull] PayFromBalanceOperation operation,
            [NotNull] ICounterContext counterContext, decimal paymentSum, decimal holdSum, [NotNull] string template,
            [NotNull] IList<AddMoneyInWalletOperation> refillWalletOperations)
            : base(organization, order, delivery, guest, certificate, operation, counterContext, paymentSum, holdSum, template, refillWalletOperations)
        {
        }

        /// <summary>
        /// Builds the model of one payment from one wallet. The order is required. A guest or a
        /// certificate is enough, and the missing one stays null in the model.
        /// </summary>
        [NotNull]
        public static PaymentActionNotification Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext,
            [NotNull] CanPayFromBalanceOperation payFromBalanceOperation, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));
            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));
            // Only the absence of both is rejected. A certificate without a guest passes.
            if (engineContext.Guest == null && engineContext.Certificate == null)
                throw new ArgumentException("EngineContext.Guest and EngineContext.Certificate can't be null at the same time.", nameof(engineContext.Guest));
            if (payFromBalanceOperation == null)
                throw new ArgumentNullException(nameof(payFromBalanceOperation));

            // The sum includes the held part, and the held part is also returned on its own in
            // holdSum. Both go to the model.
            var paymentSum = engineContext.GetPayFromWalletTransactionsSumOrCount(payFromBalanceOperation.Wallet.ProgramType,
                payFromBalanceOperation.Wallet.Id, includeHoldSum: true, holdSum: out var holdSum);
            // Refill operations are looked up by the paying wallet's id. A wallet with none gets
            // an empty list, so the model never receives null here.
            var refillWalletOperations = engineContext.RefillWalletOperations.TryGetValue(payFromBalanceOperation.Wallet.Id, out var refillOperations)
                ? refillOperations
                : new List<AddMoneyInWalletOperation>();

            // The guest conversion needs cards and balances, so it is guarded with its own null
            // check instead of the null-safe call.
            return new PaymentActionNotification(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                engineContext.Guest == null ? null : convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                new PayFromBalanceOperation(convertContext, payFromBalanceOperation, null, null, null),
                engineContext,
                paymentSum,
                holdSum,
                template,
                refillWalletOperations);
        }
    }
}
