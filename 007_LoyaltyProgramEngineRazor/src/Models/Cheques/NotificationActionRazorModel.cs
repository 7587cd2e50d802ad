using System.Collections.Generic;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    using LoyaltyProgramEngine.Razor.Models.Data;

    /// <summary>
    /// Model of a free-text notification (SMS, web hook) to the guest: the guest, the organization
    /// and, when there is one, the order.
    /// </summary>
    public class NotificationActionRazorModel : ChequeAndNotificationBase
    {
        [PublicAPI]
        [CanBeNull]
        public LoyaltyProgramEngine.Context.Order Order { get; private set; }

        /// <summary>
        /// Creates the model without data: a compiled template derives from this type and is
        /// created through this constructor.
        /// </summary>
        [UsedImplicitly]
        public NotificationActionRazorModel()
        {
        }

        /// <summary>
        /// Guest, order and certificate may be null; only the organization must be given.
        /// </summary>
        public NotificationActionRazorModel(ConvertContext convertContext, ICounterContext counterContext, ILoyaltyOrganization organization,
            LoyaltyProgramEngine.Context.Guest guest, ICollection<LoyaltyProgramEngine.Context.MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userwallets,
            LoyaltyProgramEngine.Context.Order order, LoyaltyProgramEngine.Context.Certificate certificate, string template)
            : base(convertContext.ConvertOrGetConverted(organization), convertContext.NullSafeConvertOrGetConverted(guest, magnetCards, userwallets),
                convertContext.NullSafeConvertOrGetConverted(certificate), counterContext, template)
        {
            Order = order;
        }
    }
}
