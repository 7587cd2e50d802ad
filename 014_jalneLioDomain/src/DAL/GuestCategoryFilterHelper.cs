/*
 * Extension methods that narrow NHibernate QueryOver queries over guest logins or guest categories
 * by a category mask. Each builds a criterion with HibernateUtil against the CategoriesMask or
 * Mask property and appends it with Where, so the call chains with other QueryOver restrictions.
 */
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public static class GuestCategoryFilterHelper
    {
        public static IQueryOver<SpecificLoginInfo, SpecificLoginInfo> FilterByGuestCategoryMask(this IQueryOver<SpecificLoginInfo, SpecificLoginInfo> query, long categoryMask)
        {
            var c = HibernateUtil.GetBitwiseMultiplyCriterion("CategoriesMask", categoryMask);
            return query.Where(c);
        }

        public static IQueryOver<GuestCategory, GuestCategory> FilterByGuestCategoryMask(this IQueryOver<GuestCategory, GuestCategory> query, long categoryMask)
        {
            var c = HibernateUtil.GetBitwiseMultiplyCriterion("Mask", categoryMask);
            return query.Where(c);
        }
    }
}
