/*
 * Generic SMS model that converts its own organization, guest and certificate instead of using a
 * factory. The guest is converted together with its magnet cards and wallets, and a null guest or
 * certificate is allowed. The order is kept as the engine's Context.Order rather than a converted
 * Razor model.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
// ReSharper disable PossibleMultipleEnumeration

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    public class SmsActionRazorModel : ChequeAndSmsBase
    {
        [PublicAPI]
        public LoyaltyProgramEngine.Context.Order Order { get; private set; }

        public SmsActionRazorModel(ConvertContext convertContext, ICounterContext counterContext, ILoyaltyOrganization organization, LoyaltyProgramEngine.Context.Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userwallets, LoyaltyProgramEngine.Context.Order order, LoyaltyProgramEngine.Context.Certificate certificate, string template)
            : base(convertContext.ConvertOrGetConverted(organization), convertContext.NullSafeConvertOrGetConverted(guest, magnetCards, userwallets), convertContext.NullSafeConvertOrGetConverted(certificate), counterContext, template)
        {
            // The order is not null-checked, so templates may see null here.
            Order = order;
        }
    }
}
