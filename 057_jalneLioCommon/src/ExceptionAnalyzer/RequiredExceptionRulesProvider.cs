/*
 * Caches exception rules from an underlying provider, grouped by rule group and sorted by
 * priority, and reloads them when the provider's CacheId changes. Each public getter first calls
 * UpdateRules. UpdateRules checks the id without a lock, then rechecks it under the lock, so
 * concurrent callers reload once per id change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace jalneLio.Common.ExceptionAnalyzer
{
    public class RequiredExceptionRulesProvider : IRequiredExceptionRulesProvider
    {
        private readonly IExceptionRulesProvider exceptionRulesProvider;
        private readonly object lockObj = new object();

        /// <summary>
        /// This is null until the first load. Because null equals null here, a provider whose
        /// CacheId is null is never loaded and the cache stays empty.
        /// </summary>
        private Guid? lastKnownCachedId;
        /// <summary>
        /// Replaced as a whole on reload rather than mutated, so a reader holding the old
        /// dictionary keeps a consistent snapshot.
        /// </summary>
        private IReadOnlyDictionary<int, List<ExceptionRule>> cachedRules = new Dictionary<int, List<ExceptionRule>>();

        public RequiredExceptionRulesProvider(IExceptionRulesProvider exceptionRulesProvider)
        {
            this.exceptionRulesProvider = exceptionRulesProvider;
        }

        public IList<ExceptionRule> GetRulesByGroup(ExceptionRuleGroup group)
        {
            UpdateRules();
            // A group with no rules gets a freshly allocated empty list.
            return cachedRules.GetValueOrDefault((int)group, new List<ExceptionRule>());
        }

        private readonly IList<ExceptionRule> requiredRules = new List<ExceptionRule>();

        public IList<ExceptionRule> GetRequiredRules()
        {
            UpdateRules();
            return requiredRules;
        }

        private readonly IList<ExceptionRule> optionalRules = new List<ExceptionRule>();

        public IList<ExceptionRule> GetOptionalRules()
        {
            UpdateRules();

            return optionalRules;
        }

        private void UpdateRules()
        {
            var currentId = exceptionRulesProvider.CacheId;
            // Fast path without the lock when the id has not changed.
            if (currentId == lastKnownCachedId) return;

            lock (lockObj)
            {
                // Re-read under the lock, because another thread may have finished the reload
                // while this one waited.
                currentId = exceptionRulesProvider.CacheId;
                if (currentId == lastKnownCachedId) return;

                var rules = exceptionRulesProvider.GetAllRules();
                // For example, group 1 rules with priorities 5 and 2 become key 1 -> [priority 2,
                // priority 5]. OrderBy is stable, so equal priorities keep the provider's order.
                cachedRules = rules.GroupBy(r => r.RuleGroup)
                    .ToDictionary(
                        group => group.Key,
                        group => group.OrderBy(r => r.Priority).ToList());
                // Set only after the dictionary is replaced. If GetAllRules throws, the old id
                // stays and the next call tries again.
                lastKnownCachedId = currentId;
            }
        }
    }
}
