/*
 * Declares a generic repository linking guest categories to an entity of type T. It reads active
 * or all categories and their ids, adds one link and removes links. The in modifier makes it
 * contravariant, so a repository for a base entity can serve a derived one.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.DAL
{
    public interface IGuestCategoryBindingRepository<in T>: IRepository<BaseGuestCategoryBinding> where T : BaseEntity
    {
        IList<GuestCategory> GetActiveCategoriesFor(ISession session, T linked);
        IList<GuestCategory> GetCategoriesFor(ISession session, T linked);
        IList<Guid> GetActiveCategoryIdsFor(ISession session, T linked);
        bool AddCategoryTo(ISession session, GuestCategory category, T linked, bool checkExistingRecord = true);
        void DeleteLinksBetween(ISession session, Guid[] categoryIds, T linked);
        IList<BaseGuestCategoryBinding> PhysicallyDeleteAllLinksFor(ISession session, Company company, bool updateGuestExtraData, int? batchSize, out HashSet<Guid> deletedBindingsLinkIds, params GuestCategory[] categories);
    }
}
