using Quarimex.Pos.Domain.BO;
using Quarimex.Pos.Domain.Dal;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Common.Hibernate.DAL;
using NHibernate;
using NHibernate.Criterion;
using System;
using System.Linq;

namespace Quarimex.Pos.Dal.Hibernate
{
	/// <summary>
	/// Caching repository for loyalty programs, with raw SQL that removes external programs and
	/// everything that hangs off their campaigns.
	/// </summary>
	public class ProgramRepository : CachingRepository<Program>, IProgramRepository
	{
		public ProgramRepository(IRepository<Program> repository) : base(repository) { }

		private static readonly ProjectionList MaxProjection = Projections.ProjectionList()
			.Add(Projections.Max<Program>(x => x.ExternalRevision));

		/// <summary>
		/// Returns 0 when there are no external programs, because the max projection yields null on
		/// an empty set.
		/// </summary>
		public long GetExternalProgramsMaxRevision(ISession session)
		{
			return session.QueryOver<Program>()
				.Where(p => p.TemplateType == TemplateType.External)
				.Select(MaxProjection)
				.ReadOnly()
				.SingleOrDefault<long?>() ?? 0;
		}

		/// <summary>
		/// Deletes every external program with its campaigns, bindings, conditions and actions in
		/// one batch.
		/// </summary>
		public void DeleteAllExternalPrograms(ISession session)
		{
			session.CreateSQLQuery(GetDeleteQuery())
				.ExecuteUpdate();
		}

		/// <summary>
		/// Removes only external programs whose ServiceTo falls before the given day; the time part
		/// of the date is ignored. Returns the number of Program rows deleted.
		/// </summary>
		public int DeleteExternalProgramsBeforeDate(ISession session, DateTime date)
		{
			return session.CreateSQLQuery(GetDeleteQuery(date))
				.UniqueResult<int>();
		}

		private string GetDeleteQuery(DateTime? dateTime = null)
		{
			// The date goes in as yyyy-MM-dd text, so a date of 2024-03-05 14:00 keeps programs
			// ending on that day.
			var dateWhere = dateTime != null ? $"and ServiceTo < '{dateTime.Value.ToString("yyyy-MM-dd")}'" : string.Empty;

			// Children are removed before parents, conditions and actions before bindings,
			// bindings before campaigns, campaigns before programs, so each delete finds its
			// referenced rows still present. The ids are collected into a temporary table first so
			// every step works on the same set, and dropped at the end so the next call can create it again.
			return $@"select Id into #programIds from Program where TemplateType = {(int)TemplateType.External} {dateWhere}

delete c from MarketingCampaignCondition c
join MarketingCampaignActionConditionBinding b on b.Id = c.BindingId
join MarketingCampaign mc on mc.Id = b.MarketingCampaignId
where mc.ProgramId in (select Id from #programIds)

delete a from MarketingCampaignAction a
join MarketingCampaignActionConditionBinding b on b.Id = a.BindingId
join MarketingCampaign mc on mc.Id = b.MarketingCampaignId
where mc.ProgramId in (select Id from #programIds)

delete b from MarketingCampaignActionConditionBinding b
join MarketingCampaign mc on mc.Id = b.MarketingCampaignId
where mc.ProgramId in (select Id from #programIds)

delete mc from MarketingCampaign mc
where mc.ProgramId in (select Id from #programIds)

delete from Program where Id in (select Id from #programIds)
select @@ROWCOUNT

drop table #programIds";
		}
	}
}
