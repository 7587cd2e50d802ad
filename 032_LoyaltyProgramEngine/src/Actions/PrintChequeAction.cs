/*
 * Cheque-printing action that produces no order operations. It only supplies templates: the guest
 * cheque text for the guest and Razor templates, and the anonymous cheque text for the anonymous
 * template.
 */
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions
{
	public class PrintChequeAction : BasePrintChequeAction, IChequeAction, IRazorTemplateAction
	{
		public bool ChangesOrderSum => false;

		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			return NoOperations;
		}

		public string GetGuestChequeTemplate()
		{
			return InternalSettings.CurrentSettings.GuestChequeText;
		}

		public string GetAnonymousChequeTemplate()
		{
			return InternalSettings.CurrentSettings.AnonymousChequeText;
		}

		public string GetRazorTemplate()
		{
			return InternalSettings.CurrentSettings.GuestChequeText;
		}
	}
}
