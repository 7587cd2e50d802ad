/*
 * Builds actions and conditions through the base MarketingCampaignItemFactory, then maps each
 * result to its order-related interface with the shared OrderActionsConditionsMapper instance. A
 * mapping failure is logged with the requested type name and rethrown.
 */
using System;
using jalneLio.Common.Logging;
using LoyaltyProgramEngine;
using LoyaltyProgramEngine.Context.Action;
using LoyaltyProgramEngine.Context.Condition;

namespace evreRia.LoyaltyProgramEngine.Orders
{
    public class OrderEngineItemFactory: MarketingCampaignItemFactory
    {
        /// <summary>
        /// The logger is created on first use and cached in logLazy for later calls.
        /// </summary>
        private static ILog Log =>
            logLazy ?? (logLazy = DaldeZaLogManager.GetLogger(typeof(OrderEngineItemFactory), "LoyaltyEngine"));
        private static ILog logLazy;

        private const string EngineType = "order related";

        public IOrderRelatedAction GetAction(Guid id, string typeName, string settings)
        {
            var baseAction = GetBaseAction(id, typeName, settings);
            // Only the mapping step is inside the try, so errors from GetBaseAction reach the
            // caller without this log entry.
            try
            {
                return AutoMapper.OrderActionsConditionsMapper.Instance.Map<IOrderRelatedAction>(baseAction);
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to find corresponding {EngineType} type for {typeName}", ex);
                // The bare throw rethrows the original exception with its stack trace.
                throw;
            }
        }

        public IOrderRelatedCondition GetCondition(Guid id, string typeName, string settings)
        {
            var baseCondition = GetBaseCondition(id, typeName, settings);
            try
            {
                return AutoMapper.OrderActionsConditionsMapper.Instance.Map<IOrderRelatedCondition>(baseCondition);
            }
            catch (Exception ex)
            {
                Log.Error($"Unable to find corresponding {EngineType} type for {typeName}", ex);
                throw;
            }
        }
    }
}
