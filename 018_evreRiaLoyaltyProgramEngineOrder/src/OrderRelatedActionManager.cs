/*
 * Adapts the loyalty engine's action manager to order actions. While preparing the context, it
 * collects the ids of items that paid-sum refill actions for Bonus or Money wallets would refill,
 * grouped by wallet program type, and has the context reallocate wallet payments over them. When
 * building operations, it passes each action to its own builder, except on a split bill the action
 * does not support.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using jalneLio.Common.Enums;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Actions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.EngineBase;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrderRelatedActionManager : ActionManager<IOrderRelatedAction, IOrderRelatedCondition,
        OrderRelatedLoyaltyEngineContext>
    {
        public OrderRelatedActionManager(IEnumerable<CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> appliedBindings) : base(appliedBindings)
        {
        }

        protected override IEnumerable<BaseOperation> BuildOperations(IOrderRelatedAction action, OrderRelatedLoyaltyEngineContext context, OperationFactory operationFactory)
        {
            // A split bill with an action lacking split-bill support produces an empty sequence,
            // so that action contributes no operations.
            if (context.IsSplitBill && !action.SupportsSplitBill)
            {
                return Array.Empty<BaseOperation>();
            }

            return action.BuildOperations(context, operationFactory);
        }

        protected override void PrepareContext(OrderRelatedLoyaltyEngineContext context,
            IReadOnlyDictionary<IOrderRelatedAction, CheckedActionConditionsBinding<IOrderRelatedAction, IOrderRelatedCondition>> satisfiedActions)
        {
            // One id set per program type, so several satisfied actions for the same type merge
            // their items and duplicates collapse.
            var nomenclatureIdsSetForRefill = new Dictionary<ProgramType, HashSet<Guid>>();

            foreach (var satisfiedAction in satisfiedActions)
            {
                // Only percent wallet refills bound to a campaign with a wallet id and a PaidSum
                // refill type are considered; everything else is skipped.
                if (!(satisfiedAction.Key is RefillWalletPercentAction action))
                {
                    continue;
                }

                if (!satisfiedAction.Value.CampaignInfo.WalletId.HasValue)
                {
                    continue;
                }

                var walletInfo = context.GetWalletInfo(satisfiedAction.Value.CampaignInfo.WalletId.Value);
                if (walletInfo.RefillType != RefillType.PaidSum)
                {
                    continue;
                }

                // Other program types are left out of the reallocation.
                switch (walletInfo.ProgramType)
                {
                    case ProgramType.Bonus:
                    case ProgramType.Money:
                        break;
                    default:
                        continue;
                }

                if (!nomenclatureIdsSetForRefill.TryGetValue(walletInfo.ProgramType, out var nomenclatureIdsSet))
                {
                    nomenclatureIdsSetForRefill[walletInfo.ProgramType] = nomenclatureIdsSet = new HashSet<Guid>();
                }

                nomenclatureIdsSet.UnionWith(action
                    .GetRefillableItems(context, satisfiedAction.Value).Select(static item => item.Id));
            }

            // When no qualifying action was found, the context is left untouched.
            if (nomenclatureIdsSetForRefill.Count > 0)
            {
                context.ReallocateWalletPayments(nomenclatureIdsSetForRefill);
            }
        }
    }
}
