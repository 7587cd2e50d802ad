/*
 * Declares the company-scoped contract for guest categories, built on merged-to-network storage.
 * Queries filter by company, a long categories mask, active state, deletion and whether ranks are
 * included, which is off by default. Lifecycle members delete, restore, update and reset the mask.
 * Masks are allocated through GetNewMask or its Try form, next to a limit check. Physical link
 * removal for specific login infos and for message subscriptions runs by company with an optional
 * batch size.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.DAL
{
    public interface IGuestCategoryRepository: IMergedToNetworkRepository<GuestCategory>
    {
        IList<GuestCategory> GetByCompany(ISession session, ICompany company, bool getDeleted, bool includeRanks = false);
        IList<GuestCategory> GetByCompanyAndMask(ISession session, ICompany company, long categoriesMask, bool activeOnly, bool getDeleted, bool includeRanks = false);
        IList<Guid> GetIdsByCompanyAndMask(ISession session, ICompany company, long categoriesMask, bool activeOnly, bool getDeleted, bool includeRanks = false);
        IList<string> GetNames(ISession session, ICompany company, bool getDeleted, bool includeRanks = false);
        int GetCountByCompany(ISession session, ICompany company, bool getDeleted);
        /// <summary>
        /// This overload takes a bare company id instead of an ICompany.
        /// </summary>
        int GetCountByCompany(ISession session, short companyId, bool getDeleted);
        IList<GuestCategoryBoInfo> GetCategoriesInfoFor(ISession session, short companyId, Guid specificLoginInfoId);
        bool HaveAnyUsers(ISession session, Guid guestCategoryId);
        void Delete(ISession session, GuestCategory category);
        void Restore(ISession session, GuestCategory category);
        void Update(ISession session, GuestCategory categoryForUpdate, bool isActive, string name, bool isDefaultForNewGuests);
        long GetNewMask(ISession session, ICompany company);
        /// <summary>
        /// As with any out parameter, mask is assigned even when false is returned.
        /// </summary>
        bool TryGetNewMask(ISession session, ICompany company, out long mask);
        bool IsLimitReached(ISession session, ICompany company);
        IList<GuestCategory> GetDeletingByCompany(ISession session, short companyId);
        HashSet<Guid> PhysicallyDeleteAllLinksForSpecificLoginInfo(ISession session, Company company, bool updateGuestExtraData, int? batchSize, params GuestCategory[] categories);
        int PhysicallyDeleteAllLinksForMessagesSubscription(ISession session, Company company, int? batchSize, params GuestCategory[] categories);
        void ResetMaskAndDeleteCategory(ISession session, GuestCategory category);
    }
}
