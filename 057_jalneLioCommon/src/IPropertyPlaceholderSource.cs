/*
 * Key lookup used by AppSettingsProvider, which registers itself through ConfigHelper.
 */
namespace jalneLio.Common
{
    public interface IPropertyPlaceholderSource
    {
        string GetValue(string key);
        bool ContainsKey(string key);
    }
}
