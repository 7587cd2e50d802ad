/*
 * Coupon data access with a session-scoped lookup of one coupon by number.
 */
using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.Coupon;

namespace Quarimex.Pos.Domain.Dal
{
    public interface ICouponRepository : IRepository<Coupon>, IReadonlyRepository<Coupon>
    {
        Coupon TryGetByNumber(ISession session, string number);
    }
}
