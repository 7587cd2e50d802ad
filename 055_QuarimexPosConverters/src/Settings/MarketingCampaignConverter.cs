/*
 * Copies synchronized marketing-campaign settings from server contract objects onto existing
 * domain objects in place, instead of building new ones. The caller supplies the parent already
 * resolved for each level: the program for a campaign, the campaign for a binding, and the binding
 * for an action or condition. Parents must therefore exist before their children are updated.
 * Binding sections are translated through a private enum mapping that rejects unknown values.
 */
using System;
using Quarimex.Pos.Domain.BO;
using BoMarketingCampaign = Quarimex.Pos.Domain.BO.MarketingCampaign;
using BoProgram = Quarimex.Pos.Domain.BO.Program;
using DtoActionConditionSection = Quarimex.Server.Contracts.Data.Synchronize.Settings.ActionConditionSection;

namespace Quarimex.Pos.Converters.Settings
{
	public static class MarketingCampaignConverter
	{
		public static void UpdateFromDto(
			this BoMarketingCampaign boMc,
			Server.Contracts.Data.Synchronize.Settings.MarketingCampaign dtoMc,
			BoProgram program)
		{
			// Overwrites each mapped field, Id included, so the target keeps none of its previous
			// values for them; Program comes from the argument, not from the DTO.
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

		public static void UpdateFromDto(
			this MarketingCampaignActionConditionBinding boBinding,
			Server.Contracts.Data.Synchronize.Settings.MarketingCampaignActionConditionBinding dtoBinding,
			BoMarketingCampaign boMarketingCampaign)
		{
			boBinding.Id = dtoBinding.Id;
			boBinding.Priority = dtoBinding.Priority;
			boBinding.StopFurtherExecution = dtoBinding.StopFurtherExecution;
			boBinding.MarketingCampaign = boMarketingCampaign;
			// The section is translated, not cast, and an unknown section throws here after the
			// earlier fields of the binding have already been overwritten.
			boBinding.Section = dtoBinding.Section.ToBo();
		}

		public static void UpdateFromDto(
			this MarketingCampaignAction boAction,
			Server.Contracts.Data.Synchronize.Settings.MarketingCampaignAction dtoAction,
			MarketingCampaignActionConditionBinding boBinding)
		{
			boAction.Id = dtoAction.Id;
			boAction.Settings = dtoAction.Settings;
			boAction.TypeName = dtoAction.TypeName;
			boAction.Binding = boBinding;
		}

		public static void UpdateFromDto(
			this MarketingCampaignCondition boCondition,
			Server.Contracts.Data.Synchronize.Settings.MarketingCampaignCondition dtoCondition,
			MarketingCampaignActionConditionBinding boBinding)
		{
			boCondition.Id = dtoCondition.Id;
			boCondition.Settings = dtoCondition.Settings;
			boCondition.TypeName = dtoCondition.TypeName;
			boCondition.Binding = boBinding;
		}

		private static Section ToBo(this DtoActionConditionSection dtoSection)
		{
			switch (dtoSection)
			{
				case DtoActionConditionSection.Order:
					return Section.Order;
				case DtoActionConditionSection.Overdraft:
					return Section.Overdraft;
				case DtoActionConditionSection.WelcomeBonus:
					return Section.WelcomeBonus;
			}

			// Reached for any section other than Order, Overdraft and WelcomeBonus.
			throw new ArgumentOutOfRangeException(nameof(dtoSection), dtoSection, null);
		}
	}
}
