/*
 * Declares links between guest categories and a program identified only by Guid: adding or
 * deleting one link, and listing either the categories or the link records for a program.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.GuestCategory;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface IGuestCategoryProgramLinkRepository: IRepository<GuestCategoryProgramLink>
    {
        IList<GuestCategory> GetCategoriesByProgramId(ISession session, Guid programId);
        GuestCategoryProgramLink Add(ISession session, GuestCategory guestCategory, Guid programId);
        void DeleteBetween(ISession session, GuestCategory guestCategory, Guid programId);
        IList<GuestCategoryProgramLink> GetByProgramId(ISession session, Guid programId);
    }
}
