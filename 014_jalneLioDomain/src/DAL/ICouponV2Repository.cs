/*
 * Declares the contract for CouponV2 records. The repository stores CouponV2 but syncs
 * CouponForPos, and it also supplies a maximum revision. Coupons are activated, force-activated or
 * deactivated one at a time, with each call returning a CouponV2, and are read by number, series
 * or company in the caller's ISession.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Coupon;
using NHibernate;
using System;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.DAL
{
    public interface ICouponV2Repository : IRepository<CouponV2>, ICompanySyncRepository<CouponForPos, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        CouponV2 ActivateOneTimeCoupon(ISession session, CouponV2 coupon, DateTimeOffset whenActivated);
        CouponV2 ForceActivateCoupon(ISession session, CouponV2 coupon, DateTimeOffset whenActivated, bool createTransaction, DaldeZaLoginEntry bizUser = null);
        CouponV2 DeactivateCoupon(ISession session, CouponV2 coupon);
        CouponV2 TryGetByNumber(ISession session, string number, short companyId, bool includeDeleted = false);
        IList<CouponV2> GetBySeriesId(ISession session, Guid seriesId);
        IList<string> GetNumbersBySeriesId(ISession session, Guid seriesId);
        /// <summary>
        /// Takes pageSize before page, whereas GetDataByCompany takes batchNum before batchSize;
        /// includeDeleted defaults to true here.
        /// </summary>
        IList<CouponV2> GetNotActivatedPagedBySeriesId(ISession session, Guid seriesId, int pageSize, int page, bool includeDeleted = true);
        IList<CouponV2> GetListByNumber(ISession session, string number, short companyId);
        /// <summary>
        /// An ISet cannot carry duplicate numbers.
        /// </summary>
        bool ExistsByNumbers(ISession session, short companyId, ISet<string> numbers);
        IList<CouponData> GetDataByCompany(ISession session, short companyId, int batchNum, int batchSize);
        int MigrateToCompany(ISession session, short organizationCompanyId, short networkCompanyId, int? batchSize);
        int GetCountByCompany(ISession session, short companyId);
    }
}
