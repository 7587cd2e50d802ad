/*
 * Runs an exception against the rules of the given groups.
 */
using System;

namespace jalneLio.Common.ExceptionAnalyzer
{
    public interface IExceptionAnalyzer
    {
        ExceptionAnalyzeResult AnalyzeException(Exception ex, params ExceptionRuleGroup[] groups);
    }
}
