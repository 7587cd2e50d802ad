/*
 * Records a bonus-sum movement that belongs to a company and not to a guest, exposed through
 * ITransaction so it can be handled like other transaction kinds. The full constructor sets every
 * value once, and protected setters keep them fixed afterwards.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.BO.AnonymousTransaction
{
	public class AnonymousTransaction : BaseRevisionEntity, ITransaction
	{
		public virtual DateTimeOffset CreatedOn { get; protected set; }

		[CompanyExportIgnore( "Not exists in db." )]
		public virtual TransactionType TransactionType => TransactionType.OtherBonusPlus | TransactionType.OtherBonusMinus;

		public virtual decimal Sum { get; protected set; }

		public virtual Guid? MarketingCampaignId { get; protected set; }

		public virtual Guid? ActionId { get; protected set; }

		public virtual Guid? OrderId { get; protected set; }

		public virtual Company Company { get; protected set; }

		public virtual JalneLioOrder Order { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Guid? TerminalGroupId { get; protected set; }

		public AnonymousTransaction()
		{
		}

		/// <summary>
		/// company must be non-null because its Id is copied into CompanyId, so the foreign key and
		/// the navigation start out consistent.
		/// </summary>
		public AnonymousTransaction( decimal sum, Guid? marketingCampaignId, Guid? actionId, DateTimeOffset createdOn, Guid? orderId, Company company, Guid? terminalGroupId )
		{
			Company = company;
			CompanyId = company.Id;
			Sum = sum;
			MarketingCampaignId = marketingCampaignId;
			ActionId = actionId;
			CreatedOn = createdOn;
			OrderId = orderId;
			TerminalGroupId = terminalGroupId;
		}
	}
}
