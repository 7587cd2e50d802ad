/*
 * Holds pending adjustments to a user wallet's counter for one metric. It keeps separate decimal
 * differences for the day, week-begin and month-begin values. The wallet and the company are each
 * tied in by both object and id.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class UserWalletCounterStagedRecalculate : BaseGenericEntity<long>, ICompanyEntity, ICompanyIdLinkedEntity
	{
		protected UserWalletCounterStagedRecalculate()
		{
		}


		/// <summary>
		/// Internal, so only this assembly can create one. userWallet and company must be non-null
		/// because their Ids are read.
		/// </summary>
		internal UserWalletCounterStagedRecalculate(UserWallet userWallet, Company company, CounterMetric metric,
			decimal diffDay, decimal diffWeekBegin, decimal diffMonthBegin)
		{
			UserWallet = userWallet;
			UserWalletId = userWallet.Id;

			Company = company;
			CompanyId = company.Id;

			Metric = metric;

			DiffDay = diffDay;
			DiffWeekBegin = diffWeekBegin;
			DiffMonthBegin = diffMonthBegin;
		}


		public virtual UserWallet UserWallet { get; protected set; }
		public virtual Guid UserWalletId { get; protected set; }

		public virtual CounterMetric Metric { get; protected set; }

		public virtual decimal DiffDay { get; protected set; }
		public virtual decimal DiffWeekBegin { get; protected set; }
		public virtual decimal DiffMonthBegin { get; protected set; }

		public virtual short CompanyId { get; protected set; }
		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Reads through Company, so Company must be set; a null Company throws
		/// NullReferenceException.
		/// </summary>
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;


		/// <summary>
		/// Left empty, so the entity generates no id here.
		/// </summary>
		public override void GenerateIdIfEmpty()
		{
		}
	}
}
