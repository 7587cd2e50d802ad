/*
 * Produces an SMS-only wallet notification for the guest from a template that the context renders.
 * When the context tracks an SMS balance, the action skips sending once that balance is short and
 * adds its own estimated SMS count after each send.
 */
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;
using Brarovo.Framework.Common.Phone;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Действие отправки смс.
    /// Отправить сообщение гостю.
    /// </summary>
    public class SendSmsAction : BaseSendSmsAction, ITimetableAction, IRazorTemplateAction
    {
        public bool ChangesOrderSum
        {
            get { return false; }
        }

        /// <inheritdoc />
        public override bool SupportsSplitBill
        {
            get { return true; }
        }

        public IEnumerable<BaseOperation> GetOperations(
            IGuestExtendedNotificationsContext context,
            OperationFactory factory)
        {
            if (context.GuestId == null)
            {
                return NoOperations;
            }

            
            // Only contexts that also implement the SMS-counter interface get the balance check
            // and the estimate; all others skip both.
            var smsCounterContext = context as IGuestCounterWithSmsBalanceLoyaltyContext;


            // Stops before any rendering once the intermediate balance is reported as not enough.
            if (smsCounterContext != null && !smsCounterContext.IsIntermediateSmsBalanceEnough)
            {
                return NoOperations;
            }

            string smsTemplate = InternalSettings.CurrentSettings.SmsText;

            if (string.IsNullOrEmpty(smsTemplate))
            {
                return NoOperations;
            }

            // An empty template and an empty rendered text both produce no operation.
            string text = context.GetSmsText(smsTemplate);
            if (string.IsNullOrEmpty(text))
            {
                return NoOperations;
            }
            
            // SmsTtl from the settings is passed through unchanged.
            var operation = factory.CreateSendWalletNotificationOperation(WalletNotificationType.SmsOnly, text,InternalSettings.CurrentSettings.SmsTtl);

            // The estimate counts the text in the form it will be sent, transliterated when the
            // context uses translit, and is recorded on the context only after the operation is
            // built.
            if (smsCounterContext != null && smsCounterContext.AllowIntermediateBalanceEvaluation)
            {
                int smsEstimation = SmsUtils.GetSmsCountEstimation(smsCounterContext.UseTranslit ? Transliter.Translate(text) : text);
                smsCounterContext.AddIntermediateSmsSent(smsEstimation);
            }
            
            return new[] { operation};
        }

        public int? ProcessingHour
        {
            // SendingHour is a non-nullable int, so this always has a value.
            get { return InternalSettings.CurrentSettings.SendingHour; }
        }
        public int? RetryPeriod
        {
            get { return InternalSettings.CurrentSettings.RetryPeriod; }
        }

        /// <inheritdoc />
        public string GetRazorTemplate()
        {
            return InternalSettings.CurrentSettings.SmsText;
        }
    }
}
