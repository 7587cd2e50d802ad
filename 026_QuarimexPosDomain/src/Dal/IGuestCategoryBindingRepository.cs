/*
 * Guest-to-category links handled under an NHibernate session: an add and a delete that each
 * return a bool, physical removal of every link for a category, a batch update from a diff, and a
 * per-guest listing with or without deleted links.
 */
using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IGuestCategoryBindingRepository : IRepository<GuestCategoryBinding>, IReadonlyRepository<GuestCategoryBinding>
    {
        bool AddBinding(ISession session, Guest guest, GuestCategory category);
        
        bool DeleteBindingIfExists(ISession session, Guest guest, GuestCategory category);
        
        void PhysicallyDeleteBindingsByCategory(ISession session, Guid categoryId);
        
        /// <summary>
        /// categoriesDiff is keyed by category id, and categoriesCache maps ids to GuestCategory
        /// objects already at hand.
        /// </summary>
        void UpdateBindings(ISession session, Guest guest, Dictionary<Guid, bool> categoriesDiff, Dictionary<Guid, GuestCategory> categoriesCache);

        IList<GuestCategoryBinding> GetByGuest(ISession session, Guest guest, bool includeDeleted);
    }
}
