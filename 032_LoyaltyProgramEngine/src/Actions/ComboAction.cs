/*
 * Combo action whose settings can be replaced at run time from a JSON string through FromString.
 */
using System.Diagnostics.CodeAnalysis;
using LoyaltyProgramEngine.Operations;
using LoyaltyProgramEngine.Context.Action;
using Newtonsoft.Json;
using jalneLio.Common;
using jalneLio.Common.Logging;

namespace LoyaltyProgramEngine.Actions
{
    public class ComboAction : BaseComboAction<ComboActionSettings>
    {
        public void FromString(string settingsString)
        {
            // A null result, as JSON text "null" gives, keeps the current settings, but the update
            // handler below still runs.
            var settings = JsonConvert.DeserializeObject<ComboActionSettings>(settingsString);
            if (settings != null)
            {
                InternalSettings.CurrentSettings = settings;
            }
            Settings_SettingsUpdated();
        }
    }
}
