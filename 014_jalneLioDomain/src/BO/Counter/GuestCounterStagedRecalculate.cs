/*
 * Holds one staged set of differences for a guest's counter of a given metric: one decimal per
 * period slot, tied to the guest and the company. Only code in the same assembly can create it,
 * through the full constructor. Once it exists, every value is read-only from outside because the
 * setters are protected.
 */
using System;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.BO.Counter
{
	public class GuestCounterStagedRecalculate : BaseGenericEntity<long>, ICompanyEntity
	{
		protected GuestCounterStagedRecalculate()
		{
		}

		/// <summary>
		/// All the diff parameters are decimals: diffAllTime comes first, then the period diffs,
		/// then the five custom ones. Swapping two of them still compiles, so callers must match
		/// the positions exactly.
		/// </summary>
		internal GuestCounterStagedRecalculate(SpecificLoginInfo specificLoginInfo, Company company, CounterMetric metric,
											   decimal diffAllTime, decimal diffDay, decimal diffWeek,
											   decimal diffMonth, decimal diffQuarter, decimal diffYear, decimal diffMonthBegin,
											   decimal diffCustom0, decimal diffCustom1, decimal diffCustom2,
											   decimal diffCustom3, decimal diffCustom4)
		{
			SpecificLoginInfo = specificLoginInfo;
			// The Id is copied alongside the navigation reference so both agree from creation. A
			// null specificLoginInfo throws here.
			SpecificLoginInfoId = specificLoginInfo.Id;

			Company = company;
			CompanyId = company.Id;

			Metric = metric;
			DiffDay = diffDay;
			DiffWeek = diffWeek;
			DiffMonth = diffMonth;
			DiffQuarter = diffQuarter;
			DiffYear = diffYear;
			DiffMonthBegin = diffMonthBegin;
			DiffAllTime = diffAllTime;

			DiffCustom0 = diffCustom0;
			DiffCustom1 = diffCustom1;
			DiffCustom2 = diffCustom2;
			DiffCustom3 = diffCustom3;
			DiffCustom4 = diffCustom4;
		}


		public virtual SpecificLoginInfo SpecificLoginInfo { get; protected set; }
		public virtual Guid SpecificLoginInfoId { get; protected set; }

		public virtual CounterMetric Metric { get; protected set; }

		public virtual decimal DiffAllTime { get; protected set; }

		public virtual decimal DiffDay { get; protected set; }

		public virtual decimal DiffWeek { get; protected set; }

		public virtual decimal DiffMonth { get; protected set; }

		public virtual decimal DiffQuarter { get; protected set; }

		public virtual decimal DiffYear { get; protected set; }

		public virtual decimal DiffMonthBegin { get; protected set; }

		public virtual decimal DiffCustom0 { get; protected set; }
		public virtual decimal DiffCustom1 { get; protected set; }
		public virtual decimal DiffCustom2 { get; protected set; }
		public virtual decimal DiffCustom3 { get; protected set; }
		public virtual decimal DiffCustom4 { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Computed from Company on every read, so Company must be loaded.
		/// </summary>
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public override void GenerateIdIfEmpty()
		{}
	}
}
