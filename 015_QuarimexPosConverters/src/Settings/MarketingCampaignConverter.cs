/*
 * Copies marketing campaign settings from the server synchronization contracts onto existing
 * domain objects, updating them in place rather than creating new ones. The overloads follow the
 * object tree: a campaign links to a program, a binding to a campaign, and actions and conditions
 * to a binding. Each call takes the parent domain object as an argument and stores it as the back
 * reference. The parent object must therefore exist before its children are updated.
 */
using System;
using Quarimex.Pos.Domain.BO;
using ActionConditionSection = Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection;

namespace Quarimex.Pos.Converters.Settings
{
    public static class MarketingCampaignConverter
    {
        /// <summary>
        /// Overwrites the listed campaign fields from the DTO and attaches the campaign to the
        /// given program. Fields not listed keep their current values.
        /// </summary>
        public static void UpdateFromDto(
            this MarketingCampaign boMc,
            Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaign dtoMc,
            Program program)
        {
            boMc.Id = dtoMc.Id;
            boMc.IsActive = dtoMc.IsActive;
            boMc.Name = dtoMc.Name;
            boMc.PeriodFrom = dtoMc.PeriodFrom;
            boMc.PeriodTo = dtoMc.PeriodTo;
            boMc.NameForUser = dtoMc.NameForUser;
            boMc.BillComment = dtoMc.BillComment;
            boMc.Program = program;
            boMc.CanHoldMoney = dtoMc.CanHoldMoney;
            boMc.HoldCampaignId = dtoMc.HoldCampaignId;
        }

        /// <summary>
        /// Copies the priority and the stop flag, links the binding to its campaign, and converts
        /// the section through the private ToBo.
        /// </summary>
        public static void UpdateFromDto(this MarketingCampaignActionConditionBinding boBinding,
            Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding dtoBinding,
            MarketingCampaign boMarketingCampaign)
        {
            boBinding.Id = dtoBinding.Id;
            boBinding.Priority = dtoBinding.Priority;
            boBinding.StopFurtherExecution = dtoBinding.StopFurtherExecution;
            boBinding.MarketingCampaign = boMarketingCampaign;
            // The section is converted last. If it is unknown, ToBo throws after Id, Priority,
            // StopFurtherExecution and MarketingCampaign are already assigned, so the binding is
            // left partly updated.
            boBinding.Section = ToBo(dtoBinding.Section);
        }

        /// <summary>
        /// Settings and TypeName are copied exactly as received, with no parsing or validation
        /// here. The action is then linked to its binding.
        /// </summary>
        public static void UpdateFromDto(this MarketingCampaignAction boAction,
            Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction dtoAction,
            MarketingCampaignActionConditionBinding boBinding)
        {
            boAction.Id = dtoAction.Id;
            boAction.Settings = dtoAction.Settings;
            boAction.TypeName = dtoAction.TypeName;
            boAction.Binding = boBinding;
        }

        /// <summary>
        /// Works the same way as the action overload, but for a condition hanging off the same kind
        /// of binding.
        /// </summary>
        public static void UpdateFromDto(this MarketingCampaignCondition boCondition,
            Quarimex.Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition dtoCondition,
            MarketingCampaignActionConditionBinding boBinding)
        {
            boCondition.Id = dtoCondition.Id;
            boCondition.Settings = dtoCondition.Settings;
            boCondition.TypeName = dtoCondition.TypeName;
            boCondition.Binding = boBinding;
        }

        /// <summary>
        /// Privately maps the three contract sections, Bill, Certificate and Profile, to domain
        /// Section values by name. Any other value throws.
        /// </summary>
        private static Section ToBo(this ActionConditionSection dtoSection)
        {
            switch (dtoSection)
            {
                case ActionConditionSection.Bill:
                    return Section.Bill;
                case ActionConditionSection.Certificate:
                    return Section.Certificate;
                case ActionConditionSection.Profile:
                    return Section.Profile;
                default:
                    throw new ArgumentOutOfRangeException("dtoSection", dtoSection, null);
            }
        }
    }
}
