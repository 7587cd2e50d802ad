/*
 * A coupon number within a series. It is marked reusable or not, may be activated, and is
 * logically deleted through IsDeleted instead of being removed. Its CompanyId is copied from the
 * series when the coupon is created.
 */
using System;

using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.Coupon
{
	public class CouponV2 : BaseRevisionEntity, ILogicallyDeletable, IMainToPosSyncedEntity
	{
		protected CouponV2()
		{
		}

		public CouponV2(string number, CouponSeries series, bool reusable, DateTimeOffset? whenActivated = null)
		{
			Number = number;
			Series = series;
			Reusable = reusable;
			WhenActivated = whenActivated;

			CompanyId = series.CompanyId;
		}

		public virtual string Number { get; protected set; }

		public virtual CouponSeries Series { get; set; }

		/// <summary>
		/// Read through Series, so Series must be loaded and not null.
		/// </summary>
		public virtual Guid SeriesId => Series.Id;

		public virtual bool Reusable { get; set; }

		public virtual bool IsDeleted { get; set; }

		[CompanyExportIgnore("Not exists in db.")]
		public virtual DateTime? WhenDeleted { get; set; }

		public virtual DateTimeOffset? WhenActivated { get; set; }

		public virtual short CompanyId { get; protected set; }

		public virtual void MigrateToCompany(Company company)
		{
			CompanyId = company.Id;
		}
	}
}
