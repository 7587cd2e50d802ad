/*
 * Implements ILoyaltyEnginePrintService with no working output: every method throws
 * PrintServiceNotImplementedException carrying the same reason text. This covers cheque and
 * preview generation, SMS, push and webhook texts, and template model types. Callers that get this
 * service must catch the exception or avoid printing. A handler for NotImplementedException also
 * catches it.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Placeholders
{
    public class EmptyLoyaltyEnginePrintService : ILoyaltyEnginePrintService
    {
        /// <summary>
        /// Shared message for every method below, so every failure reads the same.
        /// </summary>
        private const string RazorExceptionReason = "Function is temporary not implemented due to Razor unavailability on current platform";

        /// <summary>
        /// Cheque text for an order. It throws before looking at the action, the context or the
        /// applied operations.
        /// </summary>
        public string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetUpsellingSuggestion(IOrderActionContext engineContext, string template)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        /// <summary>
        /// The pay-from-balance SMS and push texts throw the same way, whatever the operation.
        /// </summary>
        public string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        /// <summary>
        /// Each of the three GetSmsText overloads throws, whether it is given a template, an action
        /// and operation, or guest counter data.
        /// </summary>
        public string GetSmsText(IOrderActionContext engineContext, string template)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        /// <summary>
        /// Each of the three webhook text overloads throws, just like the SMS overloads.
        /// </summary>
        public string GetWebHookText(IOrderActionContext engineContext, string template)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        /// <summary>
        /// The cheque and template previews throw too, so no preview can be shown while this
        /// service is in use.
        /// </summary>
        public string GetChequePreview(Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode, bool withGuest, ProgramType programType)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public string GetRazorTemplatePreview(Organization organization, IRazorTemplateAction action, ProgramType programType)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        /// <summary>
        /// Model type lookups also throw, so even code that only asks for a Type cannot rely on
        /// this service.
        /// </summary>
        public Type GetChequeModelType(IChequeAction action)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }

        public Type GetRazorTemplateModelType(IRazorTemplateAction action)
        {
            throw new PrintServiceNotImplementedException(RazorExceptionReason);
        }
    }

    /// <summary>
    /// A distinct subtype lets callers tell a missing print service apart from other unimplemented
    /// features. It still matches catch blocks for NotImplementedException.
    /// </summary>
    public class PrintServiceNotImplementedException : NotImplementedException
    {
        public PrintServiceNotImplementedException()
        {
        }

        public PrintServiceNotImplementedException(string message)
            : base(message)
        {
        }

        public PrintServiceNotImplementedException(string message, Exception inner)
            : base(message, inner)
        {
        }
    }
}
