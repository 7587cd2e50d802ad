/*
 * Copies a POS contract campaign action into the server sync settings action, passing Id, type
 * name and the raw settings string through unchanged.
 */
namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using MarketingCampaignAction = Quarimex.Pos.Contracts.Data.MarketingCampaignAction;

 public static class ActionConverter
 {
  public static Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction ToSyncDto(this MarketingCampaignAction action)
  {
   return new Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction
   {
    Id = action.Id,
    TypeName = action.TypeName,
    Settings = action.Settings
   };
  }
 }
}
