using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Sends a web hook about the guest: the text is the rendered template of the settings.
    /// </summary>
    public class SendWebHookAction : BaseAction<SendWebHookActionSettings>, IRazorTemplateAction
    {
        public bool ChangesOrderSum => false;

        public override bool SupportsSplitBill => true;

        public IEnumerable<BaseOperation> GetOperations(IGuestExtendedNotificationsContext context, OperationFactory factory)
        {
            var settings = InternalSettings.CurrentSettings;
            // Without a guest or a template there is no hook.
            if (context.GuestId == null || string.IsNullOrEmpty(settings.WebHookText))
            {
                return NoOperations;
            }

            // An empty rendering sends nothing.
            var text = context.GetWebHookText(settings.WebHookText);
            if (string.IsNullOrEmpty(text))
            {
                return NoOperations;
            }

            // SubscriptionId may be null and is passed on as it is.
            return new[] { factory.CreateSendWebHookOperation(settings.SubscriptionId, text, settings.WebHookTtl) };
        }

        /// <summary>
        /// The raw template, before rendering, as IRazorTemplateAction requires.
        /// </summary>
        public string GetRazorTemplate()
        {
            return InternalSettings.CurrentSettings.WebHookText;
        }
    }
}
