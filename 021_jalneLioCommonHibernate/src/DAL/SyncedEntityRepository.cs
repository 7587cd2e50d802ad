/*
 * Fetches the next page of synced entities still to be sent to main for one position hash, using
 * keyset paging on revision and id. A row matches when LastModifiedHash equals posHash and at
 * least one OR branch holds: revision above the given one, the optional subclass criterion, or the
 * same revision with an id above lastKnownId. The optional export restriction is then ANDed on.
 * Results are ordered by revision then id, so the caller passes the last row's pair back in.
 */
using System;
using System.Collections.Generic;
using NHibernate;
using NHibernate.Criterion;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.Hibernate.DAL
{
    public class SyncedEntityRepository<T> : Repository<T>, ISyncedRevisionedRepository<T>
        where T : class, ISyncedRevisionEntity
    {
        public IList<T> GetNotSentToMainEntities(ISession session, long revision, int posHash, Guid? lastKnownId,
            int? count)
        {
            if (session == null)
            {
                throw new ArgumentNullException(nameof(session));
            }

            // With lastKnownId null, rows at exactly the given revision are reached only through
            // the extra criterion, not through this branch.
            var disjunction =
                Restrictions.Disjunction().Add(Restrictions.Gt(nameof(IRevision.Revision), revision));

            if (EntitiesToSendDisjunctionCriteria != null)
            {
                disjunction.Add(EntitiesToSendDisjunctionCriteria);
            }

            // Example: a previous page ended at revision 5 and id X, so this call returns rows at
            // revision 5 with id above X, then rows at revision 6 and later.
            if (lastKnownId != null)
            {
                disjunction = disjunction.Add(
                    Restrictions.And(Restrictions.Eq(nameof(IRevision.Revision), revision),
                        Restrictions.Gt(nameof(IIdEntity<Guid>.Id), lastKnownId.Value)));
            }

            var queryOver = CreateQueryOver(session).Where(
                    g =>
                        (g.LastModifiedHash == posHash)
                ).Where(disjunction);

            if (RestrictExportToMainCriteria != null)
            {
                queryOver = queryOver.And(RestrictExportToMainCriteria);
            }

            queryOver = queryOver
                .OrderBy(g => g.Revision).Asc
                .ThenBy(g => g.Id).Asc;

            // A null count returns every matching row in one list.
            if (count != null)
            {
                return queryOver.Take(count.Value)
                    .List();
            }

            return queryOver.List();
        }

        /// <summary>
        /// Subclasses can override this to add another OR branch that selects rows regardless of
        /// their revision.
        /// </summary>
        protected virtual AbstractCriterion EntitiesToSendDisjunctionCriteria => null;

        /// <summary>
        /// Unlike the disjunction criterion, this is ANDed, so it can only narrow the result.
        /// </summary>
        protected virtual AbstractCriterion RestrictExportToMainCriteria => null;

        public virtual IQueryOver<T, T> CreateQueryOver(ISession session)
        {
            return session.QueryOver<T>();
        }
    }
}
