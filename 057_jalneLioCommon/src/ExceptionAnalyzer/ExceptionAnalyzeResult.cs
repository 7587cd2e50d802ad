/*
 * Immutable carrier for the code of the exception rule that matched.
 */
namespace jalneLio.Common.ExceptionAnalyzer
{
    public class ExceptionAnalyzeResult
    {

        public ExceptionAnalyzeResult(string code)
        {
            Code = code;
        }

        public string Code { get; }
    }
}
