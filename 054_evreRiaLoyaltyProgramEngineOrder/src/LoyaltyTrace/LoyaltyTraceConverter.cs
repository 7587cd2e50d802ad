/*
 * Extension methods that turn programs, campaigns and bindings into the trace data types used by
 * LoyaltyTraceBuilder. Each overload copies identifying fields and attaches the child traces built
 * by the caller.
 */
namespace evreRia.LoyaltyProgramEngine.Orders.LoyaltyTrace
{
    using System.Collections.Generic;
    using System.Linq;

    using jalneLio.Service.Contracts.Data.LoyaltyTrace;

    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.EngineBase.Binding;

    using Brarovo.Framework.Common;

    internal static class LoyaltyTraceConverter
    {
        public static ProgramTrace ToTrace(
            this ProgramInfo programInfo,
            IList<MarketingCampaignTrace> marketingCampaigns)
        {
            return new ProgramTrace(programInfo.Name, marketingCampaigns);
        }

        public static MarketingCampaignTrace ToTrace(
            this MarketingCampaignInfo mc,
            IList<BindingTrace> bindings)
        {
            return new MarketingCampaignTrace(mc.Id, mc.Name, bindings);
        }

        public static BindingTrace ToTrace(
            this ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition> binding,
            bool isSatisfied,
            string checkResultsDescription)
        {
            // Actions and conditions are named by their runtime class name, so the trace shows the
            // concrete order-related type rather than the interface.
            var actions = binding.Actions.Select(
                a => new ActionTrace(a.Id, a.GetType().Name)).ToList();
            var conditions = binding.Conditions.Select(
                c => new ConditionTrace(c.Id, c.GetType().Name)).ToList();
            // StopFurtherExecution is copied from the binding alongside the check outcome and its
            // description.
            return new BindingTrace(
                binding.Id, binding.StopFurtherExecution, actions, conditions, isSatisfied, checkResultsDescription);
        }
    }
}
