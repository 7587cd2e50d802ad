/*
 * Classifies an exception by asking a rules provider for each requested rule group in turn and
 * returning the code of the first rule that matches. A shared boolean setting can switch analysis
 * off. Any exception thrown while fetching or matching rules is logged and answered with null, the
 * same as finding no match.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Logging;

namespace jalneLio.Common.ExceptionAnalyzer
{
    public class ExceptionAnalyzer : IExceptionAnalyzer
    {
        private readonly IRequiredExceptionRulesProvider rulesProvider;
        private readonly SharedSettings<bool> isEnabled;
        private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(ExceptionAnalyzer), null);

        public ExceptionAnalyzer(IRequiredExceptionRulesProvider rulesProvider, SharedSettings<bool> isEnabled)
        {
            this.rulesProvider = rulesProvider;
            this.isEnabled = isEnabled;
        }

        public ExceptionAnalyzeResult AnalyzeException(Exception ex, params ExceptionRuleGroup[] groups)
        {
            // When analysis is disabled the result is null, the same as when nothing matches.
            if (!(bool)isEnabled)
                return null;

            try
            {
                // Group order is precedence. With groups A and B, a match in A wins even if B also
                // matches. An empty groups array yields null.
                foreach (var group in groups)
                {
                    var result = MatchRules(ex, rulesProvider.GetRulesByGroup(group));
                    if (result != null)
                        return result;
                }

                return null;
            }
            catch (Exception e)
            {
                log.Error("Cannot analyze exception", e);
                return null;
            }
        }

        /// <summary>
        /// Returns the first matching rule in list order. The shown provider sorts each group by
        /// ascending Priority, so lower numbers are tried first.
        /// </summary>
        private static ExceptionAnalyzeResult MatchRules(Exception ex, IList<ExceptionRule> rules)
        {
            foreach (var rule in rules)
            {
                if (rule.Match(ex))
                {
                    return new ExceptionAnalyzeResult(rule.Code);
                }
            }

            return null;
        }
    }
}
