/*
 * Produces a compressed JSON trace of how loyalty bindings were evaluated for one order. The
 * constructor indexes operation descriptions by action id. Build groups the context's bindings by
 * program and then by campaign, marks each binding satisfied or not, serialises the tree, stores
 * it in LoyaltyTrace and logs it. LoyaltyTrace stays null until Build is called.
 */
namespace evreRia.LoyaltyProgramEngine.Orders.LoyaltyTrace
{
    using System.Collections.Generic;
    using System.Linq;

    using jalneLio.Common;
    using jalneLio.Common.Logging;
    using jalneLio.Service.Contracts.Data.LoyaltyTrace;

    using global::LoyaltyProgramEngine;
    using global::LoyaltyProgramEngine.EngineBase.Binding;
    using global::LoyaltyProgramEngine.Operations;

    using Brarovo.Framework.Common;

    /// <summary>
    ///     Строит трейс работы программы лояльности на основе GZipCompression алгоритма и сериализат в JSON
    /// </summary>
    public sealed class LoyaltyTraceBuilder
    {
        /// <summary>
        /// Description given to a binding found in neither the satisfied nor the not-satisfied
        /// results of the check.
        /// </summary>
        public const string StopReason = "Further execution stopped";

        private readonly OrderRelatedLoyaltyEngineContext context;
        private readonly CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> checkBindingsResult;
        private readonly IReadOnlyDictionary<System.Guid, string> operationDescriptionsByActionIds;

        public LoyaltyTraceBuilder(
            OrderRelatedLoyaltyEngineContext context,
            CheckBindingsResult<IOrderRelatedAction, IOrderRelatedCondition> checkBindingsResult,
            IEnumerable<BaseOperation> operations)
        {
            this.context = context;
            this.checkBindingsResult = checkBindingsResult;
            // Operations are grouped by ActionId, so each dictionary key is unique, and each group
            // is joined into one string by AsString.
            operationDescriptionsByActionIds = operations.GroupBy(op => op.ActionId)
                                                         .ToDictionary(
                                                             g => g.Key,
                                                             g => g.AsString());
        }

        /// <summary>
        /// Builds the trace for one program, with one entry per campaign found among that program's
        /// bindings.
        /// </summary>
        private ProgramTrace ToProgramTrace(IGrouping<ProgramInfo, ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> programBindings)
        {
            var marketingCampaigns = programBindings
                                     .GroupBy(g => g.CampaignInfo)
                                     .Select(ToBindingTrace)
                                     .ToList();
            return programBindings.Key.ToTrace(marketingCampaigns);
        }

        private MarketingCampaignTrace ToBindingTrace(IGrouping<MarketingCampaignInfo, ActionConditionBinding<IOrderRelatedAction, IOrderRelatedCondition>> marketingCampaignBindings)
        {
            // Bindings are listed in ascending Priority, so the trace follows the order of the
            // Priority values.
            var bindings = marketingCampaignBindings.OrderBy(binding => binding.Priority)
                .Select(
                    binding =>
                        {
                            var isSatisfied = checkBindingsResult.SatisfiedBindings.ContainsKey(binding.Id);
                            string checkResultsDescription;
                            if (isSatisfied)
                            {
                                // For a satisfied binding, the description joins the operation
                                // text of each of its actions. An action that produced no
                                // operation adds an empty string.
                                checkResultsDescription = binding.Actions.Select(
                                    a => operationDescriptionsByActionIds.GetValueOrDefault(a.Id, string.Empty)).AsString();
                            }
                            else
                            {
                                // A binding in the not-satisfied results reports its check
                                // descriptions. Any other binding gets StopReason.
                                checkResultsDescription = checkBindingsResult.NotSatisfiedBindings.TryGetValue(binding.Id, out var cb) ? 
                                    cb.GetCheckResultsDescription() : StopReason;
                            }
                            
                            return binding.ToTrace(isSatisfied, checkResultsDescription);
                        })
                .ToList();
            return marketingCampaignBindings.Key.ToTrace(bindings);
        }

        public string LoyaltyTrace { get; private set; }

        /// <summary>
        /// Returns this instance, so a caller can read LoyaltyTrace right after the call.
        /// </summary>
        public LoyaltyTraceBuilder Build()
        {
            // Bindings whose campaign has no program are dropped, and the programs are ordered by
            // name.
            var programs = context.Bindings.GroupBy(binding => binding.CampaignInfo.Program)
                                  .Where(g => g.Key != null)
                                  .OrderBy(g => g.Key.Name)
                                  .Select(ToProgramTrace) 
                                  .ToList();

            var programBindingTrace = new LoyaltyTraceCalculation(programs);
            // The JSON is compressed and encoded by GZipCompressAndEncode, and the result is
            // stored as the trace string.
            LoyaltyTrace = programBindingTrace.ToJson().GZipCompressAndEncode();

            // The log entry carries the request and correlation ids, the order id and the guest
            // id, which is null when there is no guest, followed by the full encoded trace.
            context.LoyaltyTraceLog.Info(string.Format("XUniqueId: {0}, CorrelationId: {1}, order {2}, guest {3}\nLoyaltyTrace: {4}",
                                         ThroughXUniqueId.XUniqueId,
                                         ThroughCorrelationId.CorrelationId,
                                         context.Order.Id,
                                         context.Guest?.Id,
                                         LoyaltyTrace));

            return this;
        }
    }
}
