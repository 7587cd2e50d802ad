/*
 * Turns campaign bindings whose conditions are already checked into one flat list of operations
 * for a single context. The constructor maps each action to the binding it came from.
 * GetOperations first lets a subclass prepare the context. It then drops actions that change the
 * order sum when discounts are ignored, sorts the rest by a fixed priority based on action type,
 * and has the subclass build each action's operations through an OperationFactory made for that
 * action alone. Each build is timed through the context log, and an unimplemented print-service
 * feature produces a single hint operation instead of failing the whole call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Placeholders;
using LoyaltyProgramEngine.Properties;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.EngineBase
{
    public abstract class ActionManager<TAction, TCondition, TContext>
        where TAction : IAction
        where TCondition : ICondition
        where TContext : ILoyaltyContext
    {
        /// <summary>
        /// Operation builds that take longer than half a second are reported as slow by
        /// LogSlowOperation.
        /// </summary>
        private static readonly TimeSpan LogSlowActionTimeSpan = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Maps each action to its binding; key lookup relies on TAction's equality, and the
        /// constructor fills it once.
        /// </summary>
        private readonly Dictionary<TAction, CheckedActionConditionsBinding<TAction, TCondition>> actions =
            new Dictionary<TAction, CheckedActionConditionsBinding<TAction, TCondition>>();


        public ActionManager(
            IEnumerable<CheckedActionConditionsBinding<TAction, TCondition>> appliedBindings)
        {
            // The indexer overwrites instead of throwing, so an action that appears in several
            // bindings stays tied to the last of them.
            foreach (var binding in appliedBindings)
                foreach (var action in binding.Actions)
                    actions[action] = binding;
        }

        protected abstract IEnumerable<BaseOperation> BuildOperations(
            TAction action,
            TContext context,
            OperationFactory operationFactory);

        public List<BaseOperation> GetOperations(TContext context)
        {
            // Runs before the compatibility filter, so the subclass sees every action, including
            // those that will be skipped.
            PrepareContext(context, actions);
            var operations = new List<BaseOperation>();
            // OrderBy is a stable sort, so actions with equal priority keep the order in which the
            // dictionary keys enumerate.
            foreach (var action in actions.Keys
                .Where(action => IsCompatible(action, context.DiscountsMode))
                .OrderBy(GetActionPriority))
            {
                // Each action gets its own factory, bound to the context, the action and the
                // binding it was mapped to.
                var operationFactory = new OperationFactory(context, actions[action], action);
                // Null entries returned by the subclass builder are discarded before the
                // operations are appended.
                var actionOperations = GetOperations(action, context, operationFactory)
                    .Where(op => op != null);
                operations.AddRange(actionOperations);
            }

            return operations;
        }

        /// <summary>
        /// Подготовить контекст перед применением акций и действий
        /// </summary>
        /// <param name="context">Контекст</param>
        /// <param name="satisfiedActions">Привязки акций-условий, примененные в данном заказе</param>
        protected virtual void PrepareContext(
            TContext context,
            IReadOnlyDictionary<TAction, CheckedActionConditionsBinding<TAction, TCondition>> satisfiedActions)
        {
        }

        private IEnumerable<BaseOperation> GetOperations(
            TAction action,
            TContext context,
            OperationFactory operationFactory)
        {
            try
            {
                // The state struct carries every value the lambdas need, so they read everything
                // from their argument and capture no locals.
                var state = new ActionExecutionState(this, action, context, operationFactory);
                return context.Log.LogSlowOperation(
                    state,
                    s => s.Manager.BuildOperations(s.Action, s.Context, s.OperationFactory),
                    s => "Action: " + s.Action.LogDescription,
                    LogSlowActionTimeSpan);
            }
            catch (PrintServiceNotImplementedException e)
            {
                context.Log.Error("Failed to get action due to unimplemented Razor functionality.", e);
                // Only this action is replaced by an upsale hint with the resource text and no
                // items; the other actions still produce their operations.
                var hintOp = operationFactory.CreateUpsaleOperation(Resources.PrintServiceUnimplementedHint, new List<string>());
                return new List<BaseOperation> { hintOp };
            }
        }

		/// <summary>
		/// Returns false only when the mode has the IgnoreDiscounts flag and the action changes the
		/// order sum; every other combination passes.
		/// </summary>
		private static bool IsCompatible(IAction action, DiscountsMode mode)
        {
            return !mode.HasFlag(DiscountsMode.IgnoreDiscounts) || !action.ChangesOrderSum;
        }

        /// <summary>
        /// A lower value runs earlier. For example, a SpecialPriceAction with Priority 2 gets 7,
        /// which falls between non-combining increases (3) and percent discounts (10), while
        /// Priority 5 gives 10 and ties with percent discounts.
        /// </summary>
        private static int GetActionPriority(TAction action)
        {
            switch (action)
            {
                case Actions.ComboAction _:
                    return 0;
                case Actions.PresentBonusAction _:
                    return 1;
                // Percent increases are split by CombineWithDiscounts: with false they go before
                // every discount, and with true they go after fixed-sum and dynamic discounts
                // (16).
                case Actions.OrderPercentIncreaseAction increaseAction when
                    increaseAction.CombineWithDiscounts == false:
                    return 3;
                case Actions.SpecialPriceAction priceAction:
                    return 5 + priceAction.Priority;
                case Actions.OrderPercentDiscountAction _:
                    return 10;
                case Actions.OrderFixedSumDiscountAction _:
                case Actions.DynamicDiscountAction _:
                    return 15;
                case Actions.OrderPercentIncreaseAction increaseAction when
                    increaseAction.CombineWithDiscounts:
                    return 16;
                case Actions.OrderFixedSumIncreaseAction _:
                    return 17;
                case Actions.AdditionalBonusFixedSumAction _:
                    return 25;
                case Actions.RefillWalletPercentAction _:
                    return 26;
                // Payment actions that do not need guest verification come just before those that
                // do (30 versus 31).
                case Actions.PaymentAction paymentAction
                    when paymentAction.Settings.CurrentSettings.NeedVerifyGuest == false:
                    return 30;
                case Actions.PaymentAction paymentAction
                    when paymentAction.Settings.CurrentSettings.NeedVerifyGuest:
                    return 31;
                // Any action type not listed here is sorted last.
                default:
                    return 100;
            }
        }

        private readonly struct ActionExecutionState
        {
            public ActionManager<TAction, TCondition, TContext> Manager { get; }
            public TAction Action { get; }
            public TContext Context { get; }
            public OperationFactory OperationFactory { get; }

            public ActionExecutionState(
                ActionManager<TAction, TCondition, TContext> manager,
                TAction action,
                TContext context,
                OperationFactory operationFactory)
            {
                Manager = manager;
                Action = action;
                Context = context;
                OperationFactory = operationFactory;
            }
        }

    }
}
