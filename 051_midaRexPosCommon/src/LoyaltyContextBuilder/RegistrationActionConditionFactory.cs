using System;
using System.Collections.Generic;
using System.Linq;
using evreRia.LoyaltyProgramEngine.GuestRegistration;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Actions;
using evreRia.LoyaltyProgramEngine.GuestRegistration.Conditions;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Converters.ActionConditionFactories
{
    /// <summary>
    /// The registration counterpart of OrderActionConditionFactory: one shared engine object per
    /// action or condition id, built by RegistrationEngineItemFactory.
    /// </summary>
    public static class RegistrationActionConditionFactory
    {
        private static readonly Dictionary<Guid, IRegistrationAction> ActionsCache = new Dictionary<Guid, IRegistrationAction>();
        private static readonly Dictionary<Guid, IRegistrationCondition> ConditionsCache = new Dictionary<Guid, IRegistrationCondition>();

        /// <summary>
        /// Re-reads the settings text into the cached objects, so changed settings reach the
        /// instances that bindings already hold.
        /// </summary>
        public static void UpdateActionsAndConditions(IEnumerable<MarketingCampaignCondition> conditions, IEnumerable<MarketingCampaignAction> actions)
        {
            foreach (var conditionDescription in conditions)
                GetCondition(conditionDescription).Settings.FromString(conditionDescription.Settings);
            foreach (var actionDescription in actions)
                GetAction(actionDescription).Settings.FromString(actionDescription.Settings);
        }

        public static IRegistrationCondition GetCondition(MarketingCampaignCondition conditionDescription)
        {
            IRegistrationCondition result;
            lock (ConditionsCache)
            {
                if (ConditionsCache.TryGetValue(conditionDescription.Id, out result))
                    return result;
                result = RegistrationEngineItemFactory.Instance.GetCondition(conditionDescription.Id, conditionDescription.TypeName, conditionDescription.Settings);
                result.Settings.FromString(conditionDescription.Settings);
                result.Id = conditionDescription.Id;
                ConditionsCache[conditionDescription.Id] = result;
            }
            return result;
        }

        public static IRegistrationAction GetAction(MarketingCampaignAction actionDescription)
        {
            IRegistrationAction result;
            lock (ActionsCache)
            {
                if (ActionsCache.TryGetValue(actionDescription.Id, out result))
                    return result;
                result = RegistrationEngineItemFactory.Instance.GetAction(actionDescription.Id, actionDescription.TypeName, actionDescription.Settings);
                result.Settings.FromString(actionDescription.Settings);
                result.Id = actionDescription.Id;
                ActionsCache[actionDescription.Id] = result;
            }
            return result;
        }

        public static ActionConditionBinding<IRegistrationAction, IRegistrationCondition> GetRegistrationBinding(
            this MarketingCampaignActionConditionBinding binding, MarketingCampaignInfo marketingCampaignInfo)
        {
            var actions = new List<IRegistrationAction>(binding.Actions.Select(GetAction));
            var conditions = new List<IRegistrationCondition>(binding.Conditions.Select(GetCondition));
            return new ActionConditionBinding<IRegistrationAction, IRegistrationCondition>(binding.Id, actions, conditions,
                binding.StopFurtherExecution, marketingCampaignInfo, binding.Priority);
        }
    }
}
