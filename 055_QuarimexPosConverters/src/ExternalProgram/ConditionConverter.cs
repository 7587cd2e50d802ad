/*
 * Copies a POS contract campaign condition into the server sync settings condition, passing Id,
 * type name and the raw settings string through unchanged.
 */
namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using MarketingCampaignCondition = Quarimex.Pos.Contracts.Data.MarketingCampaignCondition;

 public static class ConditionConverter
 {
  public static Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition ToSyncDto(this Contracts.Data.MarketingCampaignCondition condition)
  {
   return new Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition
   {
    Id = condition.Id,
    TypeName = condition.TypeName,
    Settings = condition.Settings
   };
  }
 }
}
