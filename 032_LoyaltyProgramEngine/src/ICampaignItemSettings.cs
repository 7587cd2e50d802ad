/*
 * Settings that load from a string or from a dictionary, and serialize back through ToString.
 */
using System.Collections.Generic;

namespace LoyaltyProgramEngine
{
    public interface ICampaignItemSettings
    {
        void FromString(string settings);

        void SetSettings(Dictionary<string, string> values);

        string ToString();
    }
}
