/*
 * Turns the current overdraft settings into a single EnableOverdraftOperation tagged with this
 * action's Id. The action supports split bills and does not change the order sum.
 */
using System;
using System.Collections.Generic;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Operations;

namespace LoyaltyProgramEngine.Actions.Payment
{
	public class OverdraftAction : BaseOverdraftAction, IAction
	{
		public override bool SupportsSplitBill => true;

		public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
		{
			decimal? operationSum;
			var mode = InternalSettings.CurrentSettings.Mode;

			switch (mode)
			{
				case OverdraftMode.EnabledWithLimit:
					operationSum = InternalSettings.CurrentSettings.Sum;
					break;
				case OverdraftMode.EnabledWithoutLimit:
					// For this mode the operation gets a null sum.
					operationSum = null;
					break;
				case OverdraftMode.EnableWithLastKnownBalanceSum:
					// This mode uses the wallet balance from the context. It falls back to zero
					// when the factory has no wallet id or no balance info is returned.
					var currentBalance = factory.WalletId == null ? null : context.GetBalanceInfo(context.GuestId, factory.WalletId.Value);
					operationSum = currentBalance?.Balance ?? decimal.Zero;
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(mode), mode, "Unexpected mode.");
			}

			return new[] {new EnableOverdraftOperation(operationSum,Id)};
		}

		public bool ChangesOrderSum => false;
	}
}
