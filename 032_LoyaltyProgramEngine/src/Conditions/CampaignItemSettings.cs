/*
 * Holds the current typed settings of a campaign item and replaces them from the key/value form or
 * from JSON. SettingsUpdated is raised after each replacement that loads data.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace LoyaltyProgramEngine.Conditions
{
  public sealed class CampaignItemSettings<T> : ICampaignItemSettings
    where T : class, IActionConditionSettings, new()
  {
    private readonly Func< Dictionary< string, string >, T > loadingDataFunction;

    public T CurrentSettings { get; set; }
    public event Action SettingsUpdated;

    public CampaignItemSettings( Func< Dictionary< string, string >, T > loadingDataFunction )
    {
      this.loadingDataFunction = loadingDataFunction;
      CurrentSettings = new T();
    }

    public void SetSettings( Dictionary< string, string > values )
    {
      // The loading function is the owning condition's SetSettings, so its parsing rules apply
      // here.
      CurrentSettings = loadingDataFunction( values );
      SettingsUpdated?.Invoke();
    }

    string ICampaignItemSettings.ToString()
    {
      return JsonConvert.SerializeObject( CurrentSettings );
    }

    void ICampaignItemSettings.FromString( string settings )
    {
      // Resets to defaults first, so an empty string leaves a fresh T and returns without raising
      // SettingsUpdated.
      CurrentSettings = new T();

      if( string.IsNullOrEmpty( settings ) )
        return;

      var restoredSettings = JsonConvert.DeserializeObject< T >( settings );

      // JSON "null" deserializes to null, which falls back to a fresh T.
      CurrentSettings = restoredSettings ?? new T();
      SettingsUpdated?.Invoke();
    }
  }
}
