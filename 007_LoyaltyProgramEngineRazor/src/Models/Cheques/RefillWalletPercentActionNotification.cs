using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.WalletOperations;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;

    /// <summary>
    /// Model of the SMS or web hook about the bonuses the action put on the guest's wallet.
    /// </summary>
    public class RefillWalletPercentActionNotification : RefillChequeAndNotificationBase
    {

        /// <summary>
        /// Процент пополнения кошелька.
        /// </summary>
        [PublicAPI]
        public decimal Percent { get; }

        /// <summary>
        /// Creates the model without data: a compiled template derives from this type and is
        /// created through this constructor.
        /// </summary>
        [UsedImplicitly]
        public RefillWalletPercentActionNotification()
        {
        }

        /// <summary>
        /// Private, so instances that carry data come only from Create. The percent comes last,
        /// after the paid sum.
        /// </summary>
        private RefillWalletPercentActionNotification(Delivery delivery, decimal sum, [NotNull] Wallet wallet, [NotNull] Organization organization,
            [NotNull] Order order, [NotNull] Guest guest, [CanBeNull] Certificate certificate, ICounterContext counterContext,
            [NotNull] string template, decimal paidSum, decimal percent)
            : base(delivery, sum, wallet, organization, order, guest, certificate, counterContext, template, paidSum)
        {
            Percent = percent;
        }

        /// <summary>
        /// Builds the notification like the fixed-sum one, adding the refill percent. The sum and
        /// the wallet come from the operation. The percent comes from the caller and is not checked
        /// against the sum. Order and guest are required.
        /// </summary>
        [NotNull]
        public static RefillWalletPercentActionNotification Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext,
            [NotNull] ICustomSmsOperation operation, decimal refillPercent, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));
            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));
            if (engineContext.Guest == null)
                throw new ArgumentException("EngineContext.Guest can't be null.", nameof(engineContext.Guest));

            // The paid sum and the percent are both decimals at the end of the call. Swapping them
            // still compiles, so their order must follow the constructor.
            return new RefillWalletPercentActionNotification(
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                operation.Sum,
                convertContext.ConvertOrGetConverted(operation.Wallet),
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                engineContext,
                template,
                engineContext.SumPaidByBonuses, refillPercent);
        }
    }
}
