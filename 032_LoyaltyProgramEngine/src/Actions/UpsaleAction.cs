using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Suggests products to the waiter: the suggestion text is rendered for the order.
    /// </summary>
    public class UpsaleAction : BaseAction<UpsaleActionSettings>, IRazorTemplateAction
    {
        public bool ChangesOrderSum => false;

        public override bool SupportsSplitBill => true;

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            var settings = InternalSettings.CurrentSettings;
            // Here whitespace counts as empty, unlike the push and web hook actions.
            if (string.IsNullOrWhiteSpace(settings.Suggestion))
            {
                return NoOperations;
            }

            // The template is rendered for the order, not for a guest, so no GuestId check is
            // needed.
            var text = context.GetUpsellingTipText(settings.Suggestion);
            if (string.IsNullOrWhiteSpace(text))
            {
                return NoOperations;
            }

            // Missing product codes become an empty list, never null.
            return new[] { factory.CreateUpsaleOperation(text, settings.ProductCodes ?? new List<string>()) };
        }

        public string GetRazorTemplate()
        {
            return InternalSettings.CurrentSettings.Suggestion;
        }
    }
}
