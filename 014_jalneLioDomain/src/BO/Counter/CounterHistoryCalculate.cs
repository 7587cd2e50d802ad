/*
 * Records one counter calculation run for a company: the end of the period it covered, when it
 * ran, and the highest revision it included. Both public constructors set Company and CompanyId
 * together. One of them finds the company by calling GetCompany on an organization-or-network
 * entity.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Counter
{
	public class CounterHistoryCalculate : BaseGenericEntity<int>, ICompanyEntity
	{
		protected CounterHistoryCalculate()
		{
		}

		public CounterHistoryCalculate(IOrganizationAndNetworkLinkedEntity organizationOrNetwork, DateTimeOffset endOfPeriodDate, DateTimeOffset whenCalculated, long maxRevision)
		{
			EndOfPeriodDate = endOfPeriodDate;
			WhenCalculated = whenCalculated;
			MaxRevision = maxRevision;

			Company = organizationOrNetwork.GetCompany();
			CompanyId = Company.Id;
		}

		public CounterHistoryCalculate(Company company, DateTimeOffset endOfPeriodDate,
									   DateTimeOffset whenCalculated, long maxRevision)
		{
			EndOfPeriodDate = endOfPeriodDate;
			WhenCalculated = whenCalculated;
			MaxRevision = maxRevision;

			Company = company;
			CompanyId = Company.Id;
		}

		public virtual Company Company { get; protected set; }
		public virtual short CompanyId { get; protected set; }

		public virtual long MaxRevision { get; set; }

		public virtual DateTimeOffset EndOfPeriodDate { get; set; }
		public virtual DateTimeOffset WhenCalculated { get; set; }

		/// <summary>
		/// Shows only the period end, so two runs for the same period print the same text.
		/// </summary>
		public override string ToString()
		{
			return EndOfPeriodDate.ToString();
		}

		public override void GenerateIdIfEmpty()
		{
			return; // auto increment
		}
	}
}
