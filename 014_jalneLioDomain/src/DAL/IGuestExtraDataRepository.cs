/*
 * Maintains the categories and MagnetCard numbers kept as extra data for guests. Entries are keyed
 * by specific login info, and each call runs in a caller-supplied ISession.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IGuestExtraDataRepository : IRepository<GuestExtraData>
    {
        void AddCategory(ISession session, SpecificLoginInfo sli, GuestCategory category);
        void RemoveCategory(ISession session, SpecificLoginInfo sli, GuestCategory category);
        void UpdateCategory(ISession session, GuestCategory category);
        void RemoveAllCategories(ISession session, SpecificLoginInfo sli);
        /// <summary>
        /// Fill methods populate an existing GuestExtraData. The card-number variant also returns
        /// one, while this category variant returns nothing.
        /// </summary>
        void FillAllCategoriesForGuest(ISession session, Guid sliId, ICompany company, GuestExtraData data);

        /// <summary>
        /// Batch form of the category refill, covering a set of guest ids within one company.
        /// </summary>
        void RefillCategoriesForGuests(ISession session, Company company, HashSet<Guid> sliIds);

        void AddCardNumber(ISession session, MagnetCard card);
        void RemoveCardNumber(ISession session, MagnetCard card);
        void UpdateCardNumber(ISession session, MagnetCard card);
        GuestExtraData FillAllCardNumbersForGuest(ISession session, Guid sliId, GuestExtraData data);
    }
}
