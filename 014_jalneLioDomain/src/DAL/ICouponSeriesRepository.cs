/*
 * Declares the contract for coupon series: company sync, maximum revision, explicit AddSeries and
 * Update, and lookups by company. Name lookups take an ICompany, while the active-id,
 * not-activated and full listings take a short company id.
 */
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Coupon;
using NHibernate;
using System;
using System.Collections.Generic;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    public interface ICouponSeriesRepository : ICompanySyncRepository<CouponSeries, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        CouponSeries AddSeries(ISession session, CouponSeries entity);
        void Update(ISession session, CouponSeries entity);
        IList<CouponSeries> Get(ISession session, ICompany company);
        /// <summary>
        /// GetByName and GetCouponSeriesByName have identical signatures, so only their
        /// implementations tell them apart.
        /// </summary>
        IList<CouponSeries> GetByName(ISession session, ICompany company, string seriesName);
        IList<CouponSeries> GetCouponSeriesByName(ISession session, ICompany company, string seriesName);
        bool ExistsByName(ISession session, ICompany company, string seriesName);
        int MigrateToNetwork(ISession session, Organization organization, Network network);
        IList<Guid> GetActiveCouponSeriesIds(ISession session, short companyId);
        IList<CouponSeries> GetSeriesWithNotActivatedCoupons(ISession session, short companyId);
        IList<CouponSeries> GetAllByCompany(ISession session, short companyId);
    }
}
