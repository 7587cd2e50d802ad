/*
 * Adds a required Order to the base model for order-related cheques and SMS. The constructor
 * throws ArgumentNullException on a null order, after the base constructor has already checked the
 * organization.
 */
using System;
using JetBrains.Annotations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Razor.Models.Data;

namespace LoyaltyProgramEngine.Razor.Models.Cheques
{
    public abstract class ChequeAndSmsWithOrder : ChequeAndSmsBase
    {
        [PublicAPI, NotNull] //PublicAPI because of template usage
        public Order Order { get; private set; }

        protected ChequeAndSmsWithOrder([NotNull]Organization organization, [NotNull]Order order, [CanBeNull]Guest guest, [CanBeNull]Certificate certificate, ICounterContext counterContext, [NotNull]string template)
            :base(organization, guest, certificate, counterContext, template)
        {
            Order = order ?? throw new ArgumentNullException(nameof(order));
        }
    }
}
