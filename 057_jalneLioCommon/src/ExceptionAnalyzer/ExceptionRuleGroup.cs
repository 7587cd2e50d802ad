/*
 * Groups of exception-analysis rules an analyzer call can be limited to.
 */
namespace jalneLio.Common.ExceptionAnalyzer
{
    public enum ExceptionRuleGroup
    {
        Common,
        ApiOverrideCode,
        ApiCommon
    }
}
