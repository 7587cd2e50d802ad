/*
 * Turns marketing campaign condition and action descriptions into engine ICondition and IAction
 * objects, built by type name through reflection. Each description Id maps to one shared instance
 * held in a static cache, so repeated lookups return the same object and its settings. Constructor
 * delegates are also cached per type name, so reflection runs only on the first request for a
 * type. UpdateActionsAndConditions reapplies the stored settings strings to the cached instances.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quarimex.Pos.Domain.BO;
using jalneLio.Common;
using LoyaltyProgramEngine.Conditions;
using LoyaltyProgramEngine.Context;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;

namespace Quarimex.Pos.Converters
{
    public class ActionConditionFactory
    {
        /// <summary>
        /// Keyed by type name. Under a race, ConcurrentDictionary.GetOrAdd may run CreateCtorCall
        /// more than once, but it keeps only one delegate.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Func<object>> 
            ConstructorCalls = new ConcurrentDictionary<string, Func<object>>();

        /// <summary>
        /// Each cache is guarded by locking the dictionary itself, and no code here removes
        /// entries.
        /// </summary>
        private static readonly Dictionary<Guid, IAction> ActionsCache = new Dictionary<Guid, IAction>();
        private static readonly Dictionary<Guid, ICondition> ConditionsCache = new Dictionary<Guid, ICondition>();

        private static Func<object> CreateCtorCall<T>(string typeName)
        {
            var interfaceType = typeof(T);
            if (!interfaceType.IsInterface)
                throw new ArgumentException(string.Format("{0} is not interface type.", typeName));
            // The type is looked up only in the assembly that defines IAction, so typeName must be
            // a full name from that assembly.
            var type = Assembly.GetAssembly(typeof(IAction)).GetType(typeName);
            if (type == null || !type.GetInterfaces().Any(itf => itf == interfaceType))
                throw new ArgumentException(string.Format("Cannot obtain implementation type for {0}.", typeName));
            // Non-public parameterless constructors are accepted as well as public ones.
            var constructor = type.GetConstructor(
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, new ParameterModifier[0]);
            if (constructor == null)
                throw new ArgumentException(string.Format("Cannot obtain constructor info for {0}.", typeName));
            return ExpressionHelper.GetParameterlessCtorCall(constructor);
        }

        private static T CreateNew<T>(string typeName)
        {
            return (T)(ConstructorCalls.GetOrAdd(typeName, CreateCtorCall<T>)());
        }

        /// <summary>
        /// Fills settings for conditions and actions 
        /// </summary>
        public static void UpdateActionsAndConditions(IEnumerable<MarketingCampaignCondition> conditions, 
            IEnumerable<MarketingCampaignAction> actions)
        {
            // If an Id is not yet cached, the getter already applies its Settings, so FromString
            // runs a second time on the new instance.
            foreach (var condition in conditions)
                GetCondition(condition).Settings.FromString(condition.Settings);
            foreach (var action in actions)
                GetAction(action).Settings.FromString(action.Settings);
        }

        public static ICondition GetCondition(MarketingCampaignCondition conditionDescription)
        {
            ICondition condition;
            lock (ConditionsCache)
            {
                // A cached instance is returned as is, so the TypeName and Settings of a later
                // description with the same Id are ignored here.
                if (ConditionsCache.TryGetValue(conditionDescription.Id, out condition))
                    return condition;
                // Creating, configuring and storing all happen under the lock, so a thread that
                // takes the lock never finds a half-built entry.
                condition = CreateNew<ICondition>(conditionDescription.TypeName);
                condition.Settings.FromString(conditionDescription.Settings);
                condition.Id = conditionDescription.Id;
                ConditionsCache[condition.Id] = condition;
            }
            return condition;
        }


        public static IAction GetAction(MarketingCampaignAction actionDescription)
        {
            IAction action;
            lock (ActionsCache)
            {
                if (ActionsCache.TryGetValue(actionDescription.Id, out action))
                    return action;
                action = CreateNew<IAction>(actionDescription.TypeName);
                action.Settings.FromString(actionDescription.Settings);
                action.Id = actionDescription.Id;
                ActionsCache[action.Id] = action;
            }
            return action;
        }
    }
}
