/*
 * Builds order-related actions and conditions. The base factory first creates a generic action or
 * condition from its id, type name and settings, then the shared OrderActionsConditionsMapper maps
 * it to the order-related interface. If mapping throws, the error is logged with the type name and
 * rethrown.
 */
using System;
using LoyaltyProgramEngine;
using AutoMapper;

using evreRia.LoyaltyProgramEngine.Orders.AutoMapper;

using LActionClass = LoyaltyProgramEngine.Context.Action.IAction;
using LConditionClass = LoyaltyProgramEngine.Context.Condition.ICondition;
using jalneLio.Common.Logging;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrderEngineItemFactory : MarketingCampaignItemFactory
    {
        private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(OrderEngineItemFactory));
        /// <summary>
        /// Used only in the error message, to name the kind of target type that could not be found.
        /// </summary>
        private const string EngineType = "order related";

        public IOrderRelatedAction GetAction(Guid id, string typeName, string settings)
        {
            LActionClass actionObj = GetBaseAction(id, typeName, settings);

            try
            {
                return OrderActionsConditionsMapper.Instance.Map<IOrderRelatedAction>(actionObj);
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to find corresponding {0} type for {1}", EngineType, typeName), e);
                // A bare throw keeps the original stack trace, so callers still get the mapper's
                // exception after it is logged.
                throw;
            }
        }

        public IOrderRelatedCondition GetCondition(Guid id, string typeName, string settings)
        {
            LConditionClass conditionObj = GetBaseCondition(id, typeName, settings);

            try
            {
                return OrderActionsConditionsMapper.Instance.Map<IOrderRelatedCondition>(conditionObj);
            }
            catch (Exception e)
            {
                Log.Error(String.Format("Unable to find corresponding {0} type for {1}", EngineType, typeName),  e);
                throw;
            }
        }
    }
}
