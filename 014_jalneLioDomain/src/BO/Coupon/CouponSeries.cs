/*
 * A named coupon series owned by one company. The creation time defaults to the current time when
 * none is given. MigrateToCompany moves Company and CompanyId together.
 */
using System;

using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Coupon
{
	public class CouponSeries : BaseRevisionEntity, IMainToPosSyncedEntity
	{
		protected CouponSeries()
		{
		}

		public CouponSeries(Company company, string name, DateTime? whenCreated = null)
		{
			Company = company;
			CompanyId = Company.Id;
			Name = name;
			WhenCreated = whenCreated ?? SystemTime.Now;
		}

		public virtual string Name { get; set; }

		public virtual DateTime WhenCreated { get; set; }

		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual short CompanyId { get; protected set; }

		public virtual Company Company { get; protected set; }

		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}
	}
}
