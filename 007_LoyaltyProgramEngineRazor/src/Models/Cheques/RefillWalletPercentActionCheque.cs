using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;

    /// <summary>
    /// Чек акции пополнения кошелька процентом от заказа.
    /// </summary>
    public class RefillWalletPercentActionCheque : RefillChequeAndNotificationBase, IChequeModel
    {
        /// <summary>
        /// Режим построения чека
        /// </summary>
        public ChequeGenerationMode ChequeGenerationMode { get; }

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
        public RefillWalletPercentActionCheque()
        {
        }

        /// <summary>
        /// The generation mode and the percent are kept on this type, and the base receives
        /// neither. The parameter order differs from the base constructor, so match arguments by
        /// position with care.
        /// </summary>
        private RefillWalletPercentActionCheque(
            [NotNull] Organization organization,
            ChequeGenerationMode chequeGenerationMode,
            [NotNull] Order order,
            [CanBeNull] Delivery delivery,
            [NotNull] Guest guest,
            [CanBeNull] Certificate certificate,
            decimal sum,
            decimal percent,
            [NotNull] Wallet wallet,
            [NotNull] ICounterContext counterContext,
            [NotNull] string template,
            decimal paidSum) : base(delivery, sum, wallet, organization, order, guest, certificate, counterContext, template, paidSum)
        {
            // The mode is fixed when the cheque is built and is not read from the context later.
            ChequeGenerationMode = chequeGenerationMode;
            Percent = percent;
        }

        /// <summary>
        /// Builds the cheque of a percent refill. Order and guest are required, while delivery and
        /// certificate may be null. The sum and the percent are stored as the caller passes them,
        /// and nothing here derives or checks one against the other: 10 % of a 500 order may arrive
        /// as 50, but the code would accept any pair.
        /// </summary>
        [NotNull]
        public static RefillWalletPercentActionCheque Create(
            IOrderActionContext engineContext,
            [NotNull] ConvertContext convertContext,
            decimal sum,
            decimal percent,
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

            // The engine's generation mode is converted into the model's own enum type before it
            // is stored.
            return new RefillWalletPercentActionCheque(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                engineContext.ChequeGenerationMode.Convert(),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                sum,
                percent,
                convertContext.ConvertOrGetConverted(walletInfo),
                engineContext,
                template,
                engineContext.SumPaidByBonuses);
        }
    }
}
