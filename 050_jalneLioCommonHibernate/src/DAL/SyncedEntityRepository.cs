/*
 * Repository query for entities whose LastModifiedHash equals posHash and whose position comes
 * after a given (revision, id) pair. Results are ordered by Revision, then Id, and may be capped
 * by count, so a caller can page through them. Subclasses can widen the match with
 * EntitiesToSendDisjunctionCriteria, narrow it with RestrictExportToMainCriteria, or replace the
 * base query through CreateQueryOver.
 */
namespace jalneLio.Common.Hibernate.DAL
{
    using System;
    using System.Collections.Generic;

    using Domain.BO.DB;

    using Domain.DAL;

    using NHibernate;
    using NHibernate.Criterion;

    public class SyncedEntityRepository<T> : Repository<T>, ISyncedRevisionedRepository<T> where T : class, ISyncedRevisionEntity
    {
        public IList<T> GetNotSentToMainEntities(ISession session, long revision, int posHash, Guid? lastKnownId, int? count)
        {
            if (session == null)
            {
                throw new ArgumentNullException("session");
            }

            // An OR of: Revision greater than revision, the optional subclass criterion, and
            // Revision equal to revision with Id greater than lastKnownId. Example: revision 5
            // with lastKnownId X matches revision 6 and up, plus revision 5 rows with Id above X;
            // without lastKnownId, no revision 5 row matches unless the subclass criterion does.
            var criterion = Restrictions.Disjunction()
                .Add(Restrictions.Gt("Revision", revision));
            if (EntitiesToSendDisjunctionCriteria != null)
            {
                criterion.Add(EntitiesToSendDisjunctionCriteria);
            }

            if (lastKnownId != null)
            {
                criterion =criterion.Add(Restrictions.And(
                    Restrictions.Eq("Revision", revision),
                    Restrictions.Gt("Id", lastKnownId)));
            }

            // The hash filter and the subclass restriction are ANDed with the whole OR.
            var query = CreateQueryOver(session)
                .Where(g => g.LastModifiedHash == posHash)
                .Where(criterion);

            if (RestrictExportToMainCriteria != null)
            {
                query = query.And(RestrictExportToMainCriteria);
            }

            // This order matches the OR, so the last row's Revision and Id can be passed back as
            // the next call's revision and lastKnownId.
            var queryOver = query.OrderBy(g => g.Revision).Asc.ThenBy(g => g.Id).Asc;

            if (count != null)
            {
                return queryOver.Take(count.Value).List<T>();
            }
            else
            {
                return queryOver.List<T>();
            }
        }

        protected virtual AbstractCriterion EntitiesToSendDisjunctionCriteria { get { return null; } }

        protected virtual AbstractCriterion RestrictExportToMainCriteria { get { return null; } }

        public virtual IQueryOver<T,T> CreateQueryOver(ISession session)
        {
            return session.QueryOver<T>();
        }
    }
}
