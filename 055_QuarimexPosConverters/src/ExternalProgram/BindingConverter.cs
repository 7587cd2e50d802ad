/*
 * Converts a POS contract action-condition binding to the server sync form, keeping Id, stop flag
 * and priority. It converts conditions and actions element by element, in order, into arrays.
 */
using System.Linq;

namespace Quarimex.Pos.Converters.ExternalProgram
{
 using Quarimex.Server.Contracts.Data.Synchronize.Settings;

 using MarketingCampaignActionConditionBinding = Quarimex.Pos.Contracts.Data.MarketingCampaignActionConditionBinding;

 public static class BindingConverter
 {
  public static Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding ToSyncDto(this MarketingCampaignActionConditionBinding binding)
  {
   return new Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding
   {
    Id = binding.Id,
    StopFurtherExecution = binding.StopFurtherExecution,
    Priority = binding.Priority,
    Section = ActionConditionSection.Order,
    Conditions = binding.Conditions.Select(c => c.ToSyncDto()).ToArray(),
    Actions = binding.Actions.Select(a => a.ToSyncDto()).ToArray()
   };
  }
 }
}
