/*
 * Reads named settings as a requested type, throwing or Try-style.
 */
namespace jalneLio.Common.Config
{
    public interface ISettingsFromDbProvider
    {
        T Get<T>(string settingName);
        bool TryGet<T>(string settingName, out T settingValue);
    }
}
