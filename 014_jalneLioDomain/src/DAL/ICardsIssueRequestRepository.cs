/*
 * Declares data access for cards issue requests on top of the generic repository, with every query
 * run in a caller-supplied NHibernate session. It adds a long range-start value, per-login-entry
 * listing, a combined save-and-return call and a yes/no relation check.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.DaldeZa;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ICardsIssueRequestRepository : IRepository<CardsIssueRequest>
    {
        long GetCardsIssueRangeBegining(ISession session);
        IList<CardsIssueRequest> GetAllRequestsForUser(ISession session, DaldeZaLoginEntry userName);

        CardsIssueRequest SaveAndGetNewCardsIssueRequest(ISession session, DaldeZaLoginEntry user,
            LegalEntity legalEntity, long quantity);

        bool CheckIsRequestRelatedToUser(ISession session, DaldeZaLoginEntry userName, CardsIssueRequest cardsIssueRequest);
    }
}
