/*
 * Builds the SMS template model for an action that credits a fixed bonus sum to a guest's wallet.
 * Create is the only way to get an instance, since the constructor is private. It checks the
 * engine context, converts the organization, order, delivery, guest and certificate into the Razor
 * data models, and passes the operation's sum and converted wallet on. RefillChequeAndSmsBase then
 * works out the balances before and after the credit and their formatted strings. The engine
 * context itself is also passed as the counter context, so templates can read order counters.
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
    /// <summary>
    /// Смс для действия пополнения баллами
    /// </summary>
    // ReSharper disable once ArrangeTypeModifiers
    public sealed class AdditionalBonusFixedSumActionSms : RefillChequeAndSmsBase
    {
        private AdditionalBonusFixedSumActionSms(
            [NotNull] Organization organization,
            [NotNull] Order order, [CanBeNull] Delivery delivery,
            [NotNull] Guest guest, [CanBeNull] Certificate certificate,
            decimal sum, [NotNull] Wallet wallet, ICounterContext counterContext,
            [NotNull] string template)
            : base(delivery, sum, wallet, organization, order, guest, certificate, counterContext, template)
        {
        }

        [NotNull]
        public static AdditionalBonusFixedSumActionSms Create([NotNull] IOrderActionContext engineContext, [NotNull] ConvertContext convertContext, [NotNull] ICustomSmsOperation operation, [NotNull] string template)
        {
            if (convertContext == null)
                throw new ArgumentNullException(nameof(convertContext));

            // The order is checked here because ChequeAndSmsWithOrder throws on a null order, and
            // this reports the failure against the engine context before any conversion runs.
            if (engineContext.Order == null)
                throw new ArgumentException("EngineContext.Order can't be null.", nameof(engineContext.Order));

            // A guest is required, unlike payment models, because RefillChequeAndSmsBase throws on
            // a null guest and reads the starting balance from the guest's wallets.
            if (engineContext.Guest == null)
                throw new ArgumentException("EngineContext.Guest can't be null.", nameof(engineContext.Guest));

            // Delivery and certificate may be absent, so they go through the null-safe converter.
            // The guest is converted together with its magnet cards and balance infos, which are
            // what later supply the guest's wallet balances.
            return new AdditionalBonusFixedSumActionSms(
                convertContext.ConvertOrGetConverted(engineContext.Organization),
                convertContext.ConvertOrGetConverted(engineContext.Order),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Delivery),
                convertContext.ConvertOrGetConverted(engineContext.Guest, engineContext.GetMagnetCards(), engineContext.GetBalanceInfos(true)),
                convertContext.NullSafeConvertOrGetConverted(engineContext.Certificate),
                operation.Sum,
                convertContext.ConvertOrGetConverted(operation.Wallet),
                engineContext,
                template);
        }
    }
}
