/*
 * Checks each campaign binding's conditions against a context and returns checked bindings that
 * hold the per-condition results, the actions to apply and an activation multiplier. Bindings are
 * handled in the order given. A binding flagged StopFurtherExecution ends the pass once all of its
 * recorded conditions are satisfied. Conditions are evaluated by the subclass's CheckCondition and
 * timed through the context log. Unless the context asks for all conditions, checking stops at the
 * first unsatisfied one, and after that only the always-checkable conditions are still evaluated.
 * When the context is an order action context, it decides which actions of each binding are kept.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;
using jalneLio.Common.Logging;


namespace LoyaltyProgramEngine.EngineBase
{
    public abstract class LoyaltyEngineBase<TAction, TCondition, TContext>
        where TAction : IAction
        where TCondition : ICondition
        where TContext : ILoyaltyContext
    {
        /// <summary>
        /// Condition checks that take longer than 300 ms are logged as slow.
        /// </summary>
        private readonly TimeSpan logSlowConditionTimeSpan = TimeSpan.FromMilliseconds(300);

        protected LoyaltyEngineBase() { }

        protected abstract IConditionCheckResult CheckCondition(
            TCondition condition,
            TContext context,
            MarketingCampaignInfo campaignInfo);

        /// <summary>
        ///     Получить пары "акция-условие" для заданного контекста
        /// </summary>
        /// Важно: не фильтрует действия по компатибильности с режимом работы ILoyaltyContext
        /// <param name="context">Контекст</param>
        /// <param name="bindings">Ранее загруженные связки акция-условие для контекста</param>
        /// <returns>Пары действие-условие для заданного контекста</returns>
        public IEnumerable<CheckedActionConditionsBinding<TAction, TCondition>> GetMarketingCampaignActionConditionBindings(
            TContext context,
            IEnumerable<ActionConditionBinding<TAction, TCondition>> bindings
        )
        { 
			// Чтобы избежать ошибки "Collection was modified; enumeration operation may not execute", отказались от yield 
            return GetMarketingCampaignActionConditionBindings(context, bindings, false);
        }

		/// Важно: не фильтрует действия по компатибильности с режимом работы ILoyaltyContext
		public IReadOnlyList<CheckedActionConditionsBinding<TAction, TCondition>> GetMarketingCampaignActionConditionBindings(
			TContext context,
			IEnumerable<ActionConditionBinding<TAction, TCondition>> bindings,
			bool reuseSourceActions
		)
		{
			var result = new List<CheckedActionConditionsBinding<TAction, TCondition>>();
			// This is null when the context is not an order action context.
			IOrderActionContext orderActionContext = context as IOrderActionContext;
			foreach (var binding in bindings)
			{
				var conditionResults = CheckBindingConditions(context, binding);

				// The source action list is passed through as it is only when reuseSourceActions
				// is set and there is no order context. Otherwise FilterActions returns a new
				// list, which is a full copy when there is no order context and the accepted
				// subset when there is one, whatever the flag.
				var actions = reuseSourceActions && orderActionContext == null ? binding.Actions :  FilterActions(binding, orderActionContext);

				result.Add(new CheckedActionConditionsBinding<TAction, TCondition>(
					binding.Id,
					binding.CampaignInfo,
					actions,
					GetConditionMultiplier(conditionResults.Values),
					conditionResults));
				// A binding with no conditions counts as all satisfied, so if it is flagged it
				// always stops the pass. After an early break, the recorded unsatisfied result
				// makes this false.
				if (binding.StopFurtherExecution && AreAllSatisfied(conditionResults))
				{
					break;
				}
			}

			return result;
		}

		private Dictionary<TCondition, IConditionCheckResult> CheckBindingConditions(
			TContext context,
			ActionConditionBinding<TAction, TCondition> binding)
        {
            var conditionResults = new Dictionary<TCondition, IConditionCheckResult>(binding.Conditions.Count);
            var hasUnsatisfiedCondition = false;
            foreach (var condition in binding.Conditions)
            {
                var conditionResult = CheckAndLogCondition(condition, context, binding.CampaignInfo);
                // Add throws if the same condition appears twice in one binding.
                conditionResults.Add(condition, conditionResult);
                // When the context does not request every condition, the first unsatisfied result
                // stops the loop, and the remaining conditions get no entry in the results.
                if (!context.IsCheckAllConditions && !conditionResult.IsSatisfied)
                {
                    hasUnsatisfiedCondition = true;    
                    break;
				}
			}

			// Reached only after an early stop, to fill in always-checkable conditions that the
			// loop skipped.
			if (hasUnsatisfiedCondition)
			{
		        // проверяем условия, которые должны быть обработаны в любом сценарии,
		        // независимо от того, выполняются ли остальные условия.
		        // сейчас это только скидка по бонусной карточке гостя
		        ProcessAlwaysCheckable(context, binding.CampaignInfo, binding.Conditions, conditionResults);
			}

			return conditionResults;
		}

		private static List<TAction> FilterActions(
			ActionConditionBinding<TAction, TCondition> binding,
			IOrderActionContext orderActionContext)
		{
			if (orderActionContext == null) return new List<TAction>(binding.Actions);
			var actions = new List<TAction>(binding.Actions.Count);
			foreach (var action in binding.Actions)
			{
				if (orderActionContext.NeedApplyAction(binding.CampaignInfo, action))
				{
					actions.Add(action);
				}
			}
			return actions;
		}

		/// <summary>
		/// An empty result set counts as all satisfied.
		/// </summary>
		private static bool AreAllSatisfied(Dictionary<TCondition, IConditionCheckResult> results)
		{
			foreach (var result in results.Values)
			{
				if (!result.IsSatisfied)
				{
					return false;
				}
			}

			return true;
		}

		private IConditionCheckResult CheckAndLogCondition(
			TCondition condition,
			TContext context,
			MarketingCampaignInfo campaignInfo)
        {
            var state = new ConditionCheckState(this, condition, context, campaignInfo);
            return context.Log.LogSlowOperation(
                state,
                s => s.Engine.CheckCondition(s.Condition, s.Context, s.CampaignInfo),
                s => $"Condition: {s.Condition}",
                logSlowConditionTimeSpan);
        }

        private void ProcessAlwaysCheckable(
            TContext context,
            MarketingCampaignInfo campaignInfo,
            IList<TCondition> bindingConditions,
            Dictionary<TCondition, IConditionCheckResult> conditionResults)
        {
            // Conditions are matched against existing results by Id, not by key equality. These
            // checks call CheckCondition directly, so they skip slow-operation logging.
            foreach (var condition in bindingConditions
                .Where(condition => condition is IAlwaysCheckableCondition &&
                                    !IsConditionProcessed(conditionResults, condition.Id)))
            {
                var conditionResult = CheckCondition(condition, context, campaignInfo);
                conditionResults.Add(condition, conditionResult);
            }
        }

        /// <summary>
        /// Returns the smallest ActivationsCount among results that are not ignored for the
        /// multiplier. For example, counts 3, null and 5 plus an ignored 1 give 3, and no counts at
        /// all give 1.
        /// </summary>
        private int GetConditionMultiplier(IEnumerable<IConditionCheckResult> conditions)
        {
            var multiplier = int.MaxValue;
            foreach (var condition in conditions.Where(c => !c.IgnoreForMultiplier))
            {
                if (condition.ActivationsCount != null)
                {
                    multiplier = Math.Min(multiplier, condition.ActivationsCount.Value);
                }
            }

            return multiplier == int.MaxValue ? 1 : multiplier;
        }

        private static bool IsConditionProcessed(Dictionary<TCondition, IConditionCheckResult> conditionResults, Guid conditionId)
        {
            return conditionResults.Keys.Any(key => key.Id == conditionId);
        }

        private readonly struct ConditionCheckState
        {
            public LoyaltyEngineBase<TAction, TCondition, TContext> Engine { get; }
            public TCondition Condition { get; }
            public TContext Context { get; }
            public MarketingCampaignInfo CampaignInfo { get; }

            public ConditionCheckState(
                LoyaltyEngineBase<TAction, TCondition, TContext> engine,
                TCondition condition,
                TContext context,
                MarketingCampaignInfo campaignInfo)
            {
                Engine = engine;
                Condition = condition;
                Context = context;
                CampaignInfo = campaignInfo;
            }
        }
    }
}
