/*
 * Picks which combos to apply to an order. Every assembled combo is built once, and an exhaustive
 * search then runs under a time limit. If that search throws TimeoutException, the greedy picker
 * works on the same case instead. The result records which path produced it.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common;

using LoyaltyProgramEngine.Actions.AutoComboPicker.Algorithm;
using LoyaltyProgramEngine.Actions.AutoComboPicker.CasesConstructor;
using LoyaltyProgramEngine.Actions.BaseCombo;
using LoyaltyProgramEngine.Actions.Combo.AutoComboPicker;
using LoyaltyProgramEngine.Context;

namespace LoyaltyProgramEngine.Actions.AutoComboPicker
{
    public static class BestOrderCombosPicker
    {
        public static CombosPickResult PickBestCombos(List<IComboAction> combos, IList<OrderItem> orderItems, decimal minDenomination, int decimalPartLength, TimeSpan? timeout = null, Guid? priceCategory = null)
        {
            var orderCase = ComboOrderCasesConstructor.GetAllAssembledCombo(combos, orderItems, minDenomination, decimalPartLength, priceCategory);
            // Stays true only when the exhaustive search returns, and the catch clears it.
            var isOpt = true;

            List<AssembledCombo> comboVariation;

            try
            {
                // With no timeout given, the limit is one second; the tracker is disposed whether
                // the search returns or throws.
                using (var ct = new TimeoutTracker(timeout ?? TimeSpan.FromSeconds(1)))
                {
                    comboVariation = BruteForceVariationsEnumerator.GetOptimalCombosVariation(orderCase, ct);
                }
            }
            catch (TimeoutException)
            {
                isOpt = false;
                comboVariation = GreedyCombosPicker.PickCombos(orderCase);
            }
            return new CombosPickResult(comboVariation, isOpt);
        }
    }
}
