/*
 * Applies a dynamic discount amount chosen by a manual condition. GetOperations takes the first
 * dynamic discount in the context whose key is among the factory's activated manual condition ids,
 * and turns its value into one order discount operation.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;

namespace LoyaltyProgramEngine.Actions
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class DynamicDiscountAction : BaseAction<DynamicDiscountActionSettings>, IAction
    {
        #region Implementation of IAction
        public bool ChangesOrderSum
        {
            get { return true; }
        }

        public override bool SupportsSplitBill
        {
            get { return true; }
        }

        /// <summary>
        /// The settings type has no fields, so the values dictionary is ignored.
        /// </summary>
        protected override DynamicDiscountActionSettings SetSettings(Dictionary<string, string> values)
        {
            return new DynamicDiscountActionSettings();
        }

        public IEnumerable<BaseOperation> GetOperations(IOrderActionContext context, OperationFactory factory)
        {
            var manualConditions = factory.ActivatedManualConditionIds;

            // With no activated manual conditions nothing can select a discount, so a warning is
            // logged and no operations are returned.
            if (manualConditions.Count == 0)
            {
                context.Log.Warn($"Dynamic discount from {factory.CampaignInfo} can't be applied without manual condition.");
                return NoOperations;
            }

            // When the context's DynamicDiscounts is null, the ?. operator makes the result null,
            // which returns no operations below without a warning.
            var appliedDynamicDiscount = context.DynamicDiscounts?.FirstOrDefault(dd => manualConditions.Contains(dd.Key));

            if (!appliedDynamicDiscount.HasValue)
            {
                return NoOperations;
            }

            // A zero amount counts as empty and is logged as a warning instead of producing an
            // operation.
            if (appliedDynamicDiscount.Value.Value == decimal.Zero)
            {
                context.Log.Warn($"Empty dynamic discount from {factory.CampaignInfo}.");
                return NoOperations;
            }

            // The amount is passed unchanged, without the factory Multiplier that the fixed-sum
            // actions apply.
            return new[] { factory.CreateOrderDiscountOperation(appliedDynamicDiscount.Value.Value) };
        }
        #endregion
    }
}
