/*
 * Stores when a marketing campaign action last ran for a company, keyed by the action's Guid and
 * the company's short id. The public constructor sets those three values. The last guest time and
 * last SpecificLoginInfo id start empty and are filled in later through their public setters.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	[CompanyExportFileName("PeriodicMcaExecInfo")]
	public class PeriodicMarketingCampaignActionExecutionInfo : BaseRevisionEntity, ICompanyExportEntity, ICompanyIdLinkedEntity
	{
		[UsedImplicitly]
		protected PeriodicMarketingCampaignActionExecutionInfo()
		{
		}

		public PeriodicMarketingCampaignActionExecutionInfo(short companyId, Guid actionId, DateTime lastExecutionDate)
		{
			CompanyId                     = companyId;
			MarketingCampaignActionId     = actionId;
			LastExecutionDate             = lastExecutionDate;
		}

		public virtual Guid MarketingCampaignActionId { get; [UsedImplicitly] set; }

		public virtual DateTime LastExecutionDate { get; set; }

		/// <summary>
		/// Null means that there were no guests ever.
		/// </summary>
		public virtual DateTime? LastGuestWhenCreated { get; set; }

		public virtual Guid? LastSpecificLoginInfoId { get; set; }

		/// <summary>
		/// The setter is protected, so outside code cannot move this record to another company
		/// after construction.
		/// </summary>
		public virtual short CompanyId { get; [UsedImplicitly] protected set; }
	}
}
