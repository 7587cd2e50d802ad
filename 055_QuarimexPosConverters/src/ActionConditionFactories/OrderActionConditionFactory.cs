/*
 * Turns marketing campaign condition and action descriptions into order engine objects and caches
 * each one by Id in static dictionaries that live for the whole process. On a cache miss,
 * GetCondition and GetAction build the object through the shared OrderEngineItemFactory, load its
 * settings from the description string, set its Id and store it, so later lookups of that Id
 * return the same instance. UpdateActionsAndConditions goes through the same lookups and then
 * reloads settings from newer descriptions. GetOrderBinding also uses the caches to collect a
 * binding's actions and conditions into one engine binding.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Quarimex.Pos.Domain.BO;

using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;
using LoyaltyProgramEngine.EngineBase.Binding;

using evreRia.LoyaltyProgramEngine.Orders;

namespace Quarimex.Pos.Converters.ActionConditionFactories
{
 public static class OrderActionConditionFactory
 {
  private static readonly Dictionary<Guid, IOrderRelatedAction> ActionsCache = new Dictionary<Guid, IOrderRelatedAction>();
  private static readonly Dictionary<Guid, IOrderRelatedCondition> ConditionsCache = new Dictionary<Guid, IOrderRelatedCondition>();
  private static readonly OrderEngineItemFactory OrderFactory = new OrderEngineItemFactory();

  public static void UpdateActionsAndConditions(IEnumerable<MarketingCampaignCondition> conditions, IEnumerable<MarketingCampaignAction> actions)
  {
   foreach (var conditionDescription in conditions)
   {
    var condition = GetCondition(conditionDescription);
    // On a cache hit this replaces the cached object's settings with the new description's; on a
    // miss the object was just built from this same string, so the load is repeated.
    condition.Settings.FromString(conditionDescription.Settings);
   }
   foreach (var actionDescription in actions)
   {
    var action = GetAction(actionDescription);
    action.Settings.FromString(actionDescription.Settings);
   }
  }


  public static IOrderRelatedCondition GetCondition(MarketingCampaignCondition conditionDescription)
  {
   IOrderRelatedCondition result;
   // The cache is read and filled under the lock, so callers missing the same id get one object.
   lock (ConditionsCache)
   {
    // A hit returns the cached object unchanged, even if this description carries different
    // settings; only UpdateActionsAndConditions refreshes them.
    if (ConditionsCache.TryGetValue(conditionDescription.Id, out result))
     return result;
    result = OrderFactory.GetCondition(conditionDescription.Id, conditionDescription.TypeName, conditionDescription.Settings);
    result.Settings.FromString(conditionDescription.Settings);
    // The Id is taken from the description, so the cache key below always equals the lookup key
    // used above.
    result.Id = conditionDescription.Id;
    ConditionsCache[result.Id] = result; 
   }
   return result;
  }

  public static IOrderRelatedAction GetAction(MarketingCampaignAction actionDescription)
  {
   IOrderRelatedAction result;
   // Same pattern as the conditions cache, with its own lock, so action and condition lookups do
   // not block each other.
   lock (ActionsCache)
   {
    if (ActionsCache.TryGetValue(actionDescription.Id, out result))
     return result;
    result = OrderFactory.GetAction(actionDescription.Id, actionDescription.TypeName, actionDescription.Settings);
    result.Settings.FromString(actionDescription.Settings);
    result.Id = actionDescription.Id;
    ActionsCache[result.Id] = result; 
   }
   return result;
  }

  /// <summary>
  /// Actions and conditions are resolved through the caches in the binding's own order, and a
  /// shared Id yields the same object across bindings.
  /// </summary>
  public static ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition> GetOrderBinding(this Quarimex.Pos.Domain.BO.MarketingCampaignActionConditionBinding binding, MarketingCampaignInfo marketingCampaignInfo)
  {
   var actions = new List<IOrderRelatedAction>(binding.Actions.Select(GetAction));
   var conditions = new List<IOrderRelatedCondition>(binding.Conditions.Select(GetCondition));
   var resultBinding = new ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>(binding.Id, actions, conditions, binding.StopFurtherExecution, marketingCampaignInfo, binding.Priority);
   return resultBinding;
  }
 }
}
