/*
 * Declares the binding repository for guest categories attached to SpecificLoginInfo records,
 * adding company sync of CategoryBindingLink rows and a maximum revision. Links are added or
 * removed in one of two ways. One form takes the acting API or DaldeZa user with optional
 * marketing campaign and action ids; the other works from a ChangeGuestCategoryTransaction.
 * Separate Create...AndNotify members take the same inputs, with every actor argument optional.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.GuestCategory;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.DAL
{
    public interface IGuestCategoryToSpecificLoginInfoBindingRepository: IGuestCategoryBindingRepository<SpecificLoginInfo>, ICompanySyncRepository<CategoryBindingLink, BatchedEntitiesInfo>, IMaxRevisionGetter
    {
        [Obsolete("For use in tests only.")]
        IList<GuestCategoryToSpecificLoginInfoBinding> GetBindings(ISession session, ICompany company);
        IList<GuidPair> GetBindedIds(ISession session, ICompany company);
        IList<GuidPair> GetBySpecificLoginInfos(ISession session, ICompany company, HashSet<Guid> specificLoginInfoIds);
        IList<GuestCategoryToLoginEntryBinding> GetByLoginEntryIds(ISession session, ICompany company, HashSet<Guid> loginEntryIds);
        [Obsolete("For use in tests only.")]
        GuestCategoryToSpecificLoginInfoBinding TryGetBinding(ISession session, SpecificLoginInfo specificLoginInfo, GuestCategory guestCategory);
        /// <summary>
        /// Called with no category ids, the params array is empty, not null; the count method below
        /// takes the same arguments.
        /// </summary>
        ISet<Guid> GetAllGuestsIdsWithOneOfCategories(ISession session, bool onlyActiveCategories, params Guid[] categories);
        int GetAllGuestsWithOneOfCategoriesCount(ISession session, bool onlyActiveCategories, params Guid[] categories);
        IList<Guid> GetGuestsIdsWithCategory(ISession session, Guid categoryId, ISet<Guid> specificLoginIds);
        ISet<Guid> GetAllSpecificLoginInfoIdsWithCategory(ISession session, Guid categoryId, short companyId);
        /// <summary>
        /// apiUser and bizUser must be given here, while the notify methods below default both to
        /// null.
        /// </summary>
        bool AddCategoryTo(ISession session, ApiClientLoginEntry apiUser, DaldeZaLoginEntry bizUser, GuestCategory category, SpecificLoginInfo linked, bool 
            checkExistingRecord = true, Guid? marketingCampaignId = null, Guid? marketingCampaignActionId = null);

        bool AddCategoryTo(ISession session, GuestCategory category, ChangeGuestCategoryTransaction transaction, bool checkExistingRecord = true);

        bool DeleteLinkBetween(ISession session, ApiClientLoginEntry apiUser, DaldeZaLoginEntry bizUser, SpecificLoginInfo linked,
            GuestCategory category, Guid? marketingCampaignId = null, Guid? marketingCampaignActionId = null);

        bool DeleteLinkBetween(ISession session, ChangeGuestCategoryTransaction transaction, GuestCategory category);

        void CreateSetGuestCategoryTransactionAndNotify(ISession session, SpecificLoginInfo sli, GuestCategory category, ApiClientLoginEntry apiUser = null,
            DaldeZaLoginEntry bizUser = null, Guid? marketingCampaignId = null, Guid? marketingCampaignActionId = null);

        void CreateRemoveGuestCategoryTransactionAndNotify(ISession session, SpecificLoginInfo sli, GuestCategory category,
            ApiClientLoginEntry apiUser = null, DaldeZaLoginEntry bizUser = null, Guid? marketingCampaignId = null, Guid? marketingCampaignActionId = null);

        /// <summary>
        /// Takes a non-nullable batchSize, whereas the base PhysicallyDeleteAllLinksFor accepts
        /// null.
        /// </summary>
        int PhysicallyDeleteAllLinksForCompany(ISession session, ICompany company, int batchSize);
    }
}
