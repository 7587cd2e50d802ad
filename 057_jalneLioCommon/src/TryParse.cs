/*
 * Try-parse delegate with the same shape as int.TryParse, which fits TryParse<int>.
 */
namespace jalneLio.Common
{
    public delegate bool TryParse<T>(string input, out T result);
}
