/*
 * Builds action or condition settings either from a key-value dictionary or from a single
 * serialized string.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine
{
    public interface IActionSettingsConverter
    {
        IActionConditionSettings GetSettings(Dictionary<string, string> values);

        IActionConditionSettings GetSettings(string actionSettings);
    }
}
