/*
 * Renders the text the engine outputs: cheques, upselling suggestions, SMS and web hook texts,
 * previews of cheque and Razor templates, and the model types those templates use. Most methods
 * take an IOrderActionContext. The SMS and web hook overloads that take an
 * IGuestCounterLoyaltyContext instead receive the organization, guest, magnet cards and wallets
 * explicitly. Pay-from-balance texts are built from a CanPayFromBalanceOperation.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine
{
    public interface ILoyaltyEnginePrintService
    {
        string GetCheque(IChequeAction action, IOrderActionContext engineContext,
            ICollection<BaseOperation> appliedOperations);

        string GetUpsellingSuggestion(IOrderActionContext engineContext, string template);

        string GetPayFromBalanceSmsText(IOrderActionContext engineContext,
            CanPayFromBalanceOperation operation);

        string GetSmsText(IOrderActionContext engineContext, string template);
        /// <summary>
        /// This overload takes the action and an operation in place of a raw template string.
        /// </summary>
        string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation);

        string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization,
            Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets,
            string template);

        string GetPayFromBalancePushText(IOrderActionContext engineContext,
            CanPayFromBalanceOperation operation);

        string GetWebHookText(IOrderActionContext engineContext, string template);
        /// <summary>
        /// This mirrors the SMS overload: it takes the action and an operation instead of a
        /// template string.
        /// </summary>
        string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation);

        string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization,
            Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets,
            string template);

        string GetChequePreview(Organization organization, IChequeAction action,
            ChequeGenerationMode chequeGenerationMode, bool withGuest, jalneLio.Common.Enums.ProgramType programType);

        /// <summary>
        /// Unlike GetChequePreview, it takes no generation mode and no guest flag.
        /// </summary>
        string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action,
            jalneLio.Common.Enums.ProgramType programType);

        Type GetChequeModelType(IChequeAction action);
        Type GetRazorTemplateModelType(IRazorTemplateAction action);
    }
}
