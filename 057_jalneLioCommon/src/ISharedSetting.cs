/*
 * A shared setting that parses its string value and outputs the previous one.
 */
namespace jalneLio.Common
{
    public interface ISharedSetting
    {
        string Key { get; }
        bool ParseValue(string value, out string prevValue);
    }
}
