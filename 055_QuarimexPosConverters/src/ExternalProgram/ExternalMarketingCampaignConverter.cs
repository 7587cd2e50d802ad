/*
 * Converts a POS campaign and its bindings to the server sync campaign.
 */
using System.Linq;

namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using MarketingCampaign = Quarimex.Pos.Contracts.Data.MarketingCampaign;
 using Program = Quarimex.Pos.Contracts.Data.Program;

 public static class ExternalMarketingCampaignConverter
 {
  public static Server.Contracts.Data.Synchronize.Settings.MarketingCampaign ToSyncDto(this MarketingCampaign mc, Program program)
  {
   return new Server.Contracts.Data.Synchronize.Settings.MarketingCampaign
   {
    Id = mc.Id,
    IsActive = mc.IsActive,
    Name = mc.Name,
    Bindings = mc.Bindings.Select(b => b.ToSyncDto()).ToArray(),
    ProgramId = program.Id,
    PeriodFrom = program.ServiceFromDate,
    PeriodTo = program.ServiceToDate
   };
  }
 }
}
