/*
 * Turns loyalty-engine actions into rendered text (guest cheques, SMS, push messages, webhook
 * bodies and upselling tips) by building a Razor model for each action and handing it to the
 * injected print service. Cheque rendering goes through GetCheque, which calls a type-switch
 * dispatcher and then one GetChequeModel overload per action type; each overload can return null
 * to mean "print nothing". The preview methods build a ChequePreviewLoyaltyEngineContext and a
 * made-up operation, then run the same code paths as real orders. The model-type methods report
 * which model class each action's template is rendered against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Exceptions;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Razor.Models;
using LoyaltyProgramEngine.Razor.Models.Cheques;
using LoyaltyProgramEngine.WalletOperations;
using Brarovo.Framework.Common;

using ChequeAndNotificationBase = LoyaltyProgramEngine.Razor.Models.Cheques.ChequeAndNotificationBase;
using ChequeGenerationMode = LoyaltyProgramEngine.Context.ChequeGenerationMode;

namespace LoyaltyProgramEngine.Razor
{
    /// <summary>
    /// Holds no state other than the print service, so one instance can serve any number of
    /// contexts; each call creates its own ConvertContext from the context's organization currency.
    /// </summary>
    public class LoyaltyEnginePrintService : ILoyaltyEnginePrintService
    {
        /// <summary>
        /// Every public method ends in RunTemplateSafe on this service; it is the only rendering
        /// path.
        /// </summary>
        private readonly IPrintService printService;

        /// <summary>
        /// Stores the renderer as given, with no null check.
        /// </summary>
        public LoyaltyEnginePrintService(IPrintService printService)
        {
            this.printService = printService;
        }

        /// <summary>
        /// Renders the guest cheque for an action and its applied operations, or returns null when
        /// the matching model builder decides nothing should be printed.
        /// </summary>
        public string GetCheque(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations)
        {
            // This check comes first because every model builder enumerates or counts the
            // collection.
            if (appliedOperations == null)
            {
                throw new ArgumentNullException("appliedOperations");
            }

            // The dispatcher picks the overload by the action's runtime type; each overload
            // applies its own rules about templates, operations and cheque mode.
            LoyaltyProgramEngine.Razor.Models.Cheques.IChequeModel chequeModel = GetChequeModel(action, engineContext, appliedOperations);
            // A non-null model that does not derive from ChequeAndNotificationBase raises
            // InvalidOperationException instead of being rendered. The template travels with the
            // model, so the text rendered is the one the builder chose, for example the guest or
            // the anonymous template of a PrintChequeAction.
            return chequeModel == null ? null : this.printService.RunTemplateSafe<ChequeAndNotificationBase>(chequeModel as ChequeAndNotificationBase ?? throw new InvalidOperationException(), chequeModel.Template);
        }

        /// <summary>
        /// The result is null for "no cheque", or a model that carries its own template.
        /// </summary>
        private static IChequeModel GetChequeModel(IChequeAction action, IOrderActionContext engineContext, ICollection<BaseOperation> appliedOperations)
        {
            // Every model formats money in the organization's currency.
            ConvertContext convertContext = new ConvertContext(engineContext.Organization.Currency);
            // The cases cover the same action types as GetChequeModelType; a new cheque action has
            // to be added to both switches, or one of them reaches the default branch.
            switch (action)
            {
                case RefillWalletPercentAction refillWalletPercentAction:
                    return GetChequeModel(refillWalletPercentAction, engineContext, convertContext, appliedOperations);
                case PaymentAction paymentAction:
                    return GetChequeModel(paymentAction, engineContext, convertContext, appliedOperations);
                case CertificatePaymentAction certificatePaymentAction:
                    return GetChequeModel(certificatePaymentAction, engineContext, convertContext, appliedOperations);
                case AdditionalBonusFixedSumAction bonusFixedSumAction:
                    return GetChequeModel(bonusFixedSumAction, engineContext, convertContext, appliedOperations);
                case PrintChequeAction printChequeAction:
                    return GetChequeModel(printChequeAction, engineContext, convertContext, appliedOperations);
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }
        }
        
        /// <summary>
        /// Builds the upselling model from the whole context and renders it with the template the
        /// model reports.
        /// </summary>
        public string GetUpsellingSuggestion(IOrderActionContext engineContext, string template)
        {
            ConvertContext convertContext = new ConvertContext(engineContext.Organization.Currency);
            UpsellingTipSuggestion upsellingTipSuggestion = UpsellingTipSuggestion.Create(engineContext, convertContext, template);
            return printService.RunTemplateSafe(upsellingTipSuggestion, upsellingTipSuggestion.Template);
        }
        
        /// <summary>
        /// Used for the PrintChequeAction template preview. Unlike the cheque path, it always
        /// builds a model and has no check for operations or guest.
        /// </summary>
        public string GetPrintChequeActionText(IOrderActionContext engineContext, string template)
        {
            ConvertContext convertContext = new ConvertContext(engineContext.Organization.Currency);
            PrintChequeActionCheque printChequeActionCheque = PrintChequeActionCheque.Create(engineContext, convertContext, template);
            return printService.RunTemplateSafe(printChequeActionCheque, printChequeActionCheque.Template);
        }

        /// <summary>
        /// Builds the SMS text for a balance payment from the operation's own SMS template. The
        /// same template is passed to the model and used again for rendering.
        /// </summary>
        public string GetPayFromBalanceSmsText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
        {
            // A missing SMS template is an error here, while the custom-action overloads return
            // null for a missing template.
            if (operation.SmsTemplate == null)
            {
                throw new ArgumentNullException(nameof(operation.SmsTemplate));
            }

            ConvertContext convertContext = new ConvertContext(engineContext.Organization.Currency);
            PaymentActionNotification paymentActionNotification = PaymentActionNotification.Create(engineContext, convertContext, operation, operation.SmsTemplate);
            return printService.RunTemplateSafe(paymentActionNotification, operation.SmsTemplate);
        }
        
        /// <summary>
        /// Renders a generic notification model with organization, guest, cards, balances, order
        /// and certificate taken from the order context.
        /// </summary>
        public string GetSmsText(IOrderActionContext engineContext, string template)
        {
            // Balance infos are requested with true, as in the preview sample.
            NotificationActionRazorModel notificationActionRazorModel = new NotificationActionRazorModel(
                new ConvertContext(engineContext.Organization.Currency), 
                engineContext, 
                engineContext.Organization, 
                engineContext.Guest, 
                engineContext.GetMagnetCards(), 
                engineContext.GetBalanceInfos(true), 
                engineContext.Order, 
                engineContext.Certificate, 
                template);
            return printService.RunTemplateSafe(notificationActionRazorModel, notificationActionRazorModel.Template);
        }

        /// <summary>
        /// Renders an action's custom SMS template using a model specific to the action type. It
        /// returns null when the action has no template, so callers treat null as "send nothing".
        /// </summary>
        public string GetSmsText(IOrderActionContext engineContext, ICustomSmsAction action, BaseOperation operation)
        {
            if (engineContext == null)
                throw new ArgumentNullException(nameof(engineContext));

            if (action == null)
                throw new ArgumentNullException(nameof(action));

            // The template is read before the switch, so an action without a template never
            // reaches the operation casts below.
            string smsTemplate = action.GetSmsTemplate();

            if (String.IsNullOrEmpty(smsTemplate))
                return null;

            var convertContext = new ConvertContext(engineContext.Organization.Currency);

            ChequeAndNotificationBase cheque;

            // Each case casts the operation to the interface its model needs. An operation of
            // another type raises InvalidCastException, and a null operation passes the cast as
            // null.
            switch (action)
            {
                case AdditionalBonusFixedSumAction _:
                    cheque = AdditionalBonusFixedSumActionNotification.Create(engineContext, convertContext, (ICustomSmsOperation)operation, smsTemplate);
                    break;
                case PaymentAction paymentAction:
                    cheque = PaymentActionNotification.Create(engineContext, convertContext, (CanPayFromBalanceOperation)operation, smsTemplate);
                    break;
                case RefillWalletPercentAction refillAction:
                    // The refill model also receives the action's refill percent, so the text can
                    // show the rate next to the credited sum.
                    cheque = RefillWalletPercentActionNotification.Create(engineContext, convertContext, (ICustomSmsOperation)operation, refillAction.GetRefillPercent(), smsTemplate);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }

            return printService.RunTemplateSafe(cheque, cheque.Template);
        }
        
        /// <summary>
        /// Counter-based variant for guests outside an order: the caller supplies the organization,
        /// guest, cards and wallets itself, and order and certificate are passed as null.
        /// </summary>
        public string GetSmsText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards, ICollection<IPaymentBalanceInfo> userWallets, string template)
        {
            // The context is cast to ICounterContext, so an object that does not implement it
            // raises InvalidCastException here.
            NotificationActionRazorModel notificationActionRazorModel = new NotificationActionRazorModel(
                new ConvertContext(engineContext.Organization.Currency), (ICounterContext)engineContext, 
                loyaltyOrganization, 
                guest, 
                magnetCards, 
                userWallets, 
                null, 
                null, 
                template);
            return printService.RunTemplateSafe(notificationActionRazorModel, notificationActionRazorModel.Template);
        }

        /// <summary>
        /// Push counterpart of GetPayFromBalanceSmsText, with the same null rule applied to the
        /// push template.
        /// </summary>
        public string GetPayFromBalancePushText(IOrderActionContext engineContext, CanPayFromBalanceOperation operation)
        {
            if (operation.PushTemplate == null)
            {
                throw new ArgumentNullException(nameof(operation.PushTemplate));
            }

            ConvertContext convertContext = new ConvertContext(engineContext.Organization.Currency);
            PaymentActionNotification paymentActionNotification = PaymentActionNotification.Create(engineContext, convertContext, operation, operation.PushTemplate);
            return printService.RunTemplateSafe(paymentActionNotification, operation.PushTemplate);
        }

        /// <summary>
        /// Builds the same generic notification model as the order-context SMS overload and passes
        /// the balance flag the same way; only the template differs.
        /// </summary>
        public string GetWebHookText(IOrderActionContext engineContext, string template)
        {
            NotificationActionRazorModel notificationActionRazorModel = new NotificationActionRazorModel(
                new ConvertContext(engineContext.Organization.Currency), 
                engineContext,
                engineContext.Organization,
                engineContext.Guest,
                engineContext.GetMagnetCards(),
                engineContext.GetBalanceInfos(true),
                engineContext.Order,
                engineContext.Certificate,
                template);
            return printService.RunTemplateSafe(notificationActionRazorModel, notificationActionRazorModel.Template);
        }

        /// <summary>
        /// Mirrors the custom SMS overload but reads the webhook template. It reuses the SMS
        /// notification models and the ICustomSmsOperation cast, so the same operations serve both
        /// channels.
        /// </summary>
        public string GetWebHookText(IOrderActionContext engineContext, ICustomWebHookAction action, BaseOperation operation)
        {
            if (engineContext == null)
                throw new ArgumentNullException(nameof(engineContext));

            if (action == null)
                throw new ArgumentNullException(nameof(action));

            string webHookTemplate = action.GetWebHookTemplate();

            if (String.IsNullOrEmpty(webHookTemplate))
                return null;

            var convertContext = new ConvertContext(engineContext.Organization.Currency);

            ChequeAndNotificationBase cheque;

            switch (action)
            {
                case AdditionalBonusFixedSumAction _:
                    cheque = AdditionalBonusFixedSumActionNotification.Create(engineContext, convertContext, (ICustomSmsOperation)operation, webHookTemplate);
                    break;
                case PaymentAction paymentAction:
                    cheque = PaymentActionNotification.Create(engineContext, convertContext, (CanPayFromBalanceOperation)operation, webHookTemplate);
                    break;
                case RefillWalletPercentAction refillAction:
                    cheque = RefillWalletPercentActionNotification.Create(engineContext, convertContext, (ICustomSmsOperation)operation, refillAction.GetRefillPercent(), webHookTemplate);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }

            return printService.RunTemplateSafe(cheque, cheque.Template);
        }

        /// <summary>
        /// Counter-based webhook variant with the same model layout as the counter SMS overload.
        /// </summary>
        public string GetWebHookText(IGuestCounterLoyaltyContext engineContext, ILoyaltyOrganization loyaltyOrganization, Guest guest, ICollection<MagnetCard> magnetCards,
            ICollection<IPaymentBalanceInfo> userWallets, string template)
        {
            NotificationActionRazorModel notificationActionRazorModel = new NotificationActionRazorModel(
                new ConvertContext(engineContext.Organization.Currency), (ICounterContext)engineContext, 
                loyaltyOrganization, 
                guest, 
                magnetCards, 
                userWallets, 
                null, 
                null, 
                template);
            return printService.RunTemplateSafe(notificationActionRazorModel, notificationActionRazorModel.Template);
        }

        /// <summary>
        /// Renders a sample cheque without a real order. It builds a preview context in the
        /// requested cheque mode and supplies one fake operation of the kind the action's cheque
        /// builder looks for.
        /// </summary>
        public string GetChequePreview(Context.Organization organization, IChequeAction action, ChequeGenerationMode chequeGenerationMode, bool withGuest, ProgramType programType)
        {
            // The preview context receives this service, so it can call back into rendering.
            ChequePreviewLoyaltyEngineContext previewContext = new ChequePreviewLoyaltyEngineContext(organization, chequeGenerationMode, withGuest, this, programType);
            // Stays null for PrintChequeAction, because that action's builder throws when any
            // operation is applied.
            BaseOperation operationForPreview = null;
            switch (action)
            {
                case AdditionalBonusFixedSumAction _:
                case RefillWalletPercentAction _:
                    operationForPreview = GetAddMoneyInWalletOperationForPreview(programType, previewContext);
                    break;
                case PaymentAction _:
                case CertificatePaymentAction _:
                    operationForPreview = GetCanPayFromBalanceOperationForPreview(previewContext);
                    break;
                case PrintChequeAction _:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }
            // The list has room for at most one operation. AddIfNotNull leaves it empty for
            // PrintChequeAction, which satisfies that builder's rule of no operations.
            List<BaseOperation> appliedOperations = new List<BaseOperation>(1);
            CollectionHelper.AddIfNotNull(appliedOperations, operationForPreview);
            // Previews take the same GetCheque path as live cheques. In Anonymous or
            // FiscalAnonymous mode, a refill or bonus preview therefore yields null.
            return GetCheque(action, previewContext, appliedOperations);
        }

        /// <summary>
        /// Previews any Razor-template action in Anonymous mode with a guest present.
        /// Notification-only actions return straight away, while wallet and payment actions fall
        /// through to their custom SMS or webhook rendering.
        /// </summary>
        public string GetRazorTemplatePreview(Context.Organization organization, IRazorTemplateAction action, ProgramType programType)
        {
            ChequePreviewLoyaltyEngineContext previewContext = new ChequePreviewLoyaltyEngineContext(organization, ChequeGenerationMode.Anonymous, true, this, programType);
            BaseOperation operationForPreview;
            // SendSms, SendWebHook, Upsale and PrintCheque actions render their raw Razor template
            // from inside the switch; only the first three cases reach the code after it.
            switch (action)
            {
                case AdditionalBonusFixedSumAction _:
                case RefillWalletPercentAction _:
                    operationForPreview = GetAddMoneyInWalletOperationForPreview(programType, previewContext);
                    break;
                case PaymentAction _:
                    operationForPreview = GetCanPayFromBalanceOperationForPreview(previewContext);
                    break;
                case SendSmsAction sendSmsAction:
                    return GetSmsText(previewContext, sendSmsAction.GetRazorTemplate());
                case SendWebHookAction sendWebHookAction:
                    return GetWebHookText(previewContext, sendWebHookAction.GetRazorTemplate());
                case UpsaleAction upsaleAction:
                    return GetUpsellingSuggestion(previewContext, upsaleAction.GetRazorTemplate());
                case PrintChequeAction printChequeAction:
                    return GetPrintChequeActionText(previewContext, printChequeAction.GetRazorTemplate());
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }

            // The SMS check runs before the webhook check, so an action that implements both
            // interfaces is previewed as SMS.
            if (action is ICustomSmsAction customSmsAction)
                return GetSmsText(previewContext, customSmsAction, operationForPreview);

            if (action is ICustomWebHookAction customWebHookAction)
                return GetWebHookText(previewContext, customWebHookAction, operationForPreview);

            // Reached by a bonus, refill or payment action that implements neither custom
            // interface.
            throw new BusinessProcessException($"Unexpected type of razor template {action.GetType().FullName}.", Resources.UnexpectedActionTypeForRazorTemplate);
        }

        /// <summary>
        /// Gives the model class that a cheque template is compiled against. PaymentAction and
        /// CertificatePaymentAction share PaymentActionCheque, because both of their builders
        /// create that model.
        /// </summary>
        public Type GetChequeModelType(IChequeAction action)
        {
            switch (action)
            {
                case RefillWalletPercentAction _:
                    return typeof (RefillWalletPercentActionCheque);
                case PaymentAction _:
                case CertificatePaymentAction _:
                    return typeof (PaymentActionCheque);
                case AdditionalBonusFixedSumAction _:
                    return typeof (AdditionalBonusFixedSumActionCheque);
                case PrintChequeAction _:
                    return typeof (PrintChequeActionCheque);
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }
        }

        /// <summary>
        /// Gives the model class for each Razor template. SendSmsAction and SendWebHookAction share
        /// NotificationActionRazorModel, which matches the generic model built by GetSmsText and
        /// GetWebHookText.
        /// </summary>
        public Type GetRazorTemplateModelType(IRazorTemplateAction action)
        {
            switch (action)
            {
                case RefillWalletPercentAction _:
                    return typeof (RefillWalletPercentActionCheque);
                case AdditionalBonusFixedSumAction _:
                    return typeof (AdditionalBonusFixedSumActionCheque);
                case PaymentAction _:
                    return typeof (PaymentActionCheque);
                case UpsaleAction _:
                    return typeof (UpsellingTipSuggestion);
                case PrintChequeAction _:
                    return typeof (PrintChequeActionCheque);
                case SendSmsAction _:
                case SendWebHookAction _:
                    return typeof (NotificationActionRazorModel);
                default:
                    throw new ArgumentOutOfRangeException(nameof(action), action.GetType().Name, "Unexpected action type.");
            }
        }

        /// <summary>
        /// Builds the cheque for a percentage wallet refill, or returns null when there is no
        /// template, no operation, or the cheque is anonymous.
        /// </summary>
        private static RefillWalletPercentActionCheque GetChequeModel(RefillWalletPercentAction action, IOrderActionContext engineContext, ConvertContext convertContext, ICollection<BaseOperation> appliedOperations)
        {
            // The settings must be the CampaignItemSettings wrapper for this settings type; a
            // missing wrapper or a wrong type both give null and throw below, before any template
            // check.
            RefillWalletPercentSettings settings = (action.Settings as CampaignItemSettings<RefillWalletPercentSettings>)?.CurrentSettings;

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(action.Settings));
            }

            // Every return-null check runs before the operation lookup, so an unsupported
            // operation type only throws when a cheque would otherwise be printed.
            string template = action.GetGuestChequeTemplate();

            if (template.IsNullOrEmpty())
            {
                return null;
            }

            if (appliedOperations.Count == 0)
            {
                return null;
            }

            // A refill cheque names the guest's wallet, so both anonymous modes give no cheque.
            if (engineContext.ChequeGenerationMode.In(ChequeGenerationMode.Anonymous, ChequeGenerationMode.FiscalAnonymous))
            {
                return null;
            }

            // SingleOrDefault throws InvalidOperationException when more than one
            // AddMoneyInWalletOperation is present; exactly one is expected.
            AddMoneyInWalletOperation operation = appliedOperations.OfType<AddMoneyInWalletOperation>().SingleOrDefault();

            if (operation == null)
            {
                // For example, operations [CanPayFromBalanceOperation] produce "Not supported
                // operation types CanPayFromBalanceOperation when generating cheque comment for
                // RefillWalletPercentAction."
                throw new NotSupportedException($"Not supported operation types {String.Join(",", appliedOperations.Select(o => o.GetType().Name))} when generating cheque comment for {nameof(RefillWalletPercentAction)}.");
            }

            // Sum and wallet come from the applied operation, and the percent comes from current
            // settings, not from the operation.
            return RefillWalletPercentActionCheque.Create(engineContext, convertContext, operation.Sum, settings.RefillPercent, operation.Wallet, template);
        }

        /// <summary>
        /// Builds a payment cheque. Its checks run in a different order from the refill builder: it
        /// looks for the operation first, then the template, then the settings, so bad settings
        /// only throw when both an operation and a template exist.
        /// </summary>
        private static PaymentActionCheque GetChequeModel(PaymentAction action, IOrderActionContext engineContext, ConvertContext convertContext,
            IEnumerable<BaseOperation> appliedOperations)
        {
            CanPayFromBalanceOperation balanceOperation = appliedOperations.OfType<CanPayFromBalanceOperation>().SingleOrDefault();

            if (balanceOperation == null)
                return null;

            string template = action.GetGuestChequeTemplate();

            if (template.IsNullOrEmpty())
                return null;

            PaymentActionSettings settings = (action.Settings as CampaignItemSettings<PaymentActionSettings>)?.CurrentSettings;

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(action.Settings));
            }

            // The day, week and month limits come from settings and are passed in that order.
            return PaymentActionCheque.Create(engineContext, convertContext, balanceOperation, settings.DayLimit, settings.WeekLimit, settings.MonthLimit, template);
        }

        /// <summary>
        /// Follows the refill builder's steps without reading any settings; the cheque uses only
        /// the operation's sum and wallet.
        /// </summary>
        private static AdditionalBonusFixedSumActionCheque GetChequeModel(AdditionalBonusFixedSumAction action, IOrderActionContext engineContext, ConvertContext convertContext, ICollection<BaseOperation> appliedOperations)
        {
            string template = action.GetGuestChequeTemplate();

            if (template.IsNullOrEmpty())
            {
                return null;
            }

            if (appliedOperations.Count == 0)
            {
                return null;
            }

            // Anonymous and fiscal-anonymous modes skip the cheque here too.
            if (engineContext.ChequeGenerationMode.In(ChequeGenerationMode.Anonymous, ChequeGenerationMode.FiscalAnonymous))
            {
                return null;
            }

            AddMoneyInWalletOperation operation = appliedOperations.OfType<AddMoneyInWalletOperation>().SingleOrDefault();

            if (operation == null)
            {
                throw new NotSupportedException($"Not supported operation types {String.Join(",", appliedOperations.Select(o => o.GetType().Name))} when generating cheque comment for {nameof(AdditionalBonusFixedSumAction)}.");
            }

            return AdditionalBonusFixedSumActionCheque.Create(engineContext, convertContext, operation.Sum, operation.Wallet, template);
        }

        /// <summary>
        /// A plain printed cheque that is not tied to any wallet operation.
        /// </summary>
        private static PrintChequeActionCheque GetChequeModel(PrintChequeAction action, IOrderActionContext engineContext, ConvertContext convertContext, ICollection<BaseOperation> appliedOperations)
        {
            // Any applied operation here is an error rather than something to ignore; the preview
            // path relies on this by passing an empty list.
            if (appliedOperations.Any())
            {
                throw new ArgumentException($"Unexpected appliedOperations: {string.Join(", ", appliedOperations.Select(o => o.GetType().Name))}.", "appliedOperations");
            }

            // The template is chosen by whether a guest is present: guest template with a guest,
            // anonymous template without one. An empty choice gives null.
            String template = engineContext.Guest != null ? action.GetGuestChequeTemplate() : action.GetAnonymousChequeTemplate();
            return !template.IsNullOrEmpty() ? PrintChequeActionCheque.Create(engineContext, convertContext, template) : null;
        }

        /// <summary>
        /// Same flow as the PaymentAction builder, but the template comes from settings.ChequeText
        /// instead of the action's guest cheque template.
        /// </summary>
        private static PaymentActionCheque GetChequeModel(CertificatePaymentAction action, IOrderActionContext engineContext, ConvertContext convertContext,
            IEnumerable<BaseOperation> appliedOperations)
        {
            CanPayFromBalanceOperation balanceOperation = appliedOperations.OfType<CanPayFromBalanceOperation>().SingleOrDefault();

            if (balanceOperation == null)
                return null;

            CertificatePaymentActionSettings settings = (action.Settings as CampaignItemSettings<CertificatePaymentActionSettings>)?.CurrentSettings;

            if (settings == null)
            {
                throw new ArgumentNullException(nameof(action.Settings));
            }

            string template = settings.ChequeText;

            if (template.IsNullOrEmpty())
                return null;

            return PaymentActionCheque.Create(engineContext, convertContext, balanceOperation, settings.DayLimit, settings.WeekLimit, settings.MonthLimit, template);
        }

        /// <summary>
        /// Makes a sample wallet credit for previews. It asks the preview context for a wallet
        /// under a new random id and a sum for the program type, and it reads
        /// previewContext.Guest.Id.
        /// </summary>
        private static BaseOperation GetAddMoneyInWalletOperationForPreview(ProgramType programType, IOrderActionContext previewContext)
        {
            WalletInfo walletInfo = previewContext.GetWalletInfo(Guid.NewGuid());
            // The out value of the sum lookup is discarded; only the returned amount becomes the
            // operation's sum.
            AddMoneyInWalletOperation walletOperationForPreview = new AddMoneyInWalletOperation(previewContext.GetPayFromWalletTransactionsSumOrCount(programType, walletInfo.Id, true, out decimal _), previewContext.Guest.Id, Guid.NewGuid(), false, walletInfo, false, WalletNotificationType.None, null, false, null, null);
            // The operation is registered on the context and also returned, so the caller can put
            // the same instance into its applied list.
            previewContext.AddOperation(walletOperationForPreview);
            return walletOperationForPreview;
        }

        /// <summary>
        /// Makes a sample balance payment from the first balance info of the preview context and a
        /// fixed limit over the context's order items. Unlike the wallet-credit helper, it does not
        /// add the operation to the context.
        /// </summary>
        private static BaseOperation GetCanPayFromBalanceOperationForPreview(IOrderActionContext previewContext)
        {
            WalletInfo walletInfo = previewContext.GetWalletInfo(Guid.NewGuid());
            // First throws InvalidOperationException if the preview context returns no balance
            // infos.
            var balance = previewContext.GetBalanceInfos(true).First().Balance;
            PaymentLimit paymentLimitForPreview = PaymentLimit.CreateSimpleLimit(1234.56M, previewContext.OrderItems);
            // ReSharper disable once RedundantArgumentDefaultValue
            return new CanPayFromBalanceOperation(walletInfo, Guid.NewGuid(), balance, paymentLimitForPreview, false, false,
                new Dictionary<Guid, decimal>(), Guid.NewGuid(), false, false, walletNotificationType: WalletNotificationType.None,
                 null, false, null, null, 1);
        }
    }
}
