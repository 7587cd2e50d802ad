using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;

    /// <summary>
    /// Model of the cheque text of the print-cheque action
    /// </summary>
    public class PrintChequeActionCheque : ChequeAndNotificationWithOrder, IChequeModel
    {
        /// <summary>
        /// Creates the model without data: a compiled template derives from this type and is
        /// created through this constructor.
        /// </summary>
        [UsedImplicitly]
        public PrintChequeActionCheque()
        {
        }

        /// <summary>
        /// Private, so instances that carry data come only from Create.
        /// </summary>
        private PrintChequeActionCheque([NotNull] Organization organization, [NotNull] Order order, [CanBeNull] Guest guest,
            [CanBeNull] Certificate certificate, ICounterContext counterContext, [NotNull] string template)
            : base(organization, order, guest, certificate, counterContext, template)
        {
        }

        /// <summary>
        /// Builds the cheque model. Only the order is required. Guest and certificate stay null
        /// when the context has none.
        /// </summary>
        [NotNull]
        public static PrintChequeActionCheque Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));
            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));

            // The guest is converted with its cards and balances only when present. The
            // certificate uses the null-safe conversion.
            return new PrintChequeActionCheque(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                engineContext.Guest == null ? null : convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                engineContext,
                template);
        }
    }
}
