/*
 * Supplies the exception-analysis rules that belong to one group.
 */
using System.Collections.Generic;

namespace jalneLio.Common.ExceptionAnalyzer
{
    public interface IRequiredExceptionRulesProvider
    {
        IList<ExceptionRule> GetRulesByGroup(ExceptionRuleGroup group);
    }
}
