/*
 * Keeps one link record per guest whose status tracks whether the guest has been reported to a
 * main server and whether that report was confirmed. Links are created or reset to Unconfirmed,
 * exported in id order while unreported, moved to a reported status by SetReported after export,
 * and deleted by RemoveReportedConfirmed once confirmed. Every query and write runs in the
 * NHibernate session the caller passes in.
 */
namespace Quarimex.Pos.Dal.Hibernate {
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Quarimex.Pos.Domain;
    using Quarimex.Pos.Domain.BO;
    using Quarimex.Pos.Domain.Dal;

    using jalneLio.Common.Hibernate.DAL;

    using NHibernate;
    using NHibernate.Criterion;

    public class GuestToPosLinkRepository : Repository<GuestToPosLink, int>, IGuestToPosLinkRepository {
        protected static readonly IProjection StatusProperty =
            Projections.Property<GuestToPosLink>(lnk => lnk.Status);

        /// <summary>
        /// Statuses that count as already reported; GetNotReported, GetAllForExportToMain and
        /// SetReported all leave links in these statuses alone.
        /// </summary>
        private static readonly GuestToPosLinkStatus[] ReportedToMainStatuses = {
                                                                                    GuestToPosLinkStatus.ReportedUnconfirmed,
                                                                                    GuestToPosLinkStatus.ReportedConfirmed
                                                                                };

        /// <summary>
        /// SingleOrDefault returns null when no link matches and fails when more than one does, so
        /// each guest is expected to have at most one link.
        /// </summary>
        public GuestToPosLink TryGetByGuestId(ISession session, Guid guestId) {
            Guest guest = null;
            return session.QueryOver<GuestToPosLink>()
                .JoinAlias(lnk => lnk.Guest, () => guest)
                .Where(x => guest.Id == guestId)
                .SingleOrDefault();
        }

        public GuestToPosLink TryGetByServerGuestId(ISession session, Guid serverGuestId) {
            Guest guest = null;
            return session.QueryOver<GuestToPosLink>()
                .JoinAlias(lnk => lnk.Guest, () => guest)
                .Where(x => guest.MainServerId == serverGuestId)
                .SingleOrDefault();
        }

        public IList<GuestToPosLink> GetNotReported(ISession session) {
            return session.QueryOver<GuestToPosLink>()
                .WhereNot(Restrictions.In(StatusProperty, ReportedToMainStatuses))
                .List();
        }

        /// <summary>
        /// Only links whose guest has a main server id are returned; ascending id order plus Take
        /// gives a stable batch, so with count 50 the 50 lowest-id unreported links come back.
        /// </summary>
        public IList<GuestToPosLink> GetAllForExportToMain(ISession session, int count) {
            Guest guest = null;
            return session.QueryOver<GuestToPosLink>()
                .JoinAlias(lnk => lnk.Guest, () => guest)
                .Where(x => guest.MainServerId != null)
                .Where(Restrictions.Not(Restrictions.In(StatusProperty, ReportedToMainStatuses)))
                .OrderBy(IdProperty).Asc
                .Take(count)
                .List();
        }

        public void AddLink(ISession session, Guest guest, GuestToPosLinkStatus status) {
            Add(session, new GuestToPosLink(guest, status));
        }

        /// <summary>
        /// Looks the link up by guest entity, adds one if missing, and calls Update only when the
        /// status really changes.
        /// </summary>
        public void AddOrUpdateLink(ISession session, Guest guest, GuestToPosLinkStatus status) {
            GuestToPosLink link = session.QueryOver<GuestToPosLink>()
                .Where(x => x.Guest == guest)
                .SingleOrDefault();
            if (link == null) {
                AddLink(session, guest, status);
            } else {
                if (link.Status != status) {
                    link.Status = status;
                    Update(session, link);
                }
            }
        }

        public void AddOrUpdateLink(ISession session, Guid guestMainServerId, GuestToPosLinkStatus status) {
            Guest guest = Repositories.Guest.GetByMainServerId(session, guestMainServerId);
            AddOrUpdateLink(session, guest, status);
        }

        /// <summary>
        /// Loads all confirmed-reported links first, then removes them one at a time through the
        /// base repository.
        /// </summary>
        public void RemoveReportedConfirmed(ISession session) {
            IList<GuestToPosLink> reportedConfirmed = session.QueryOver<GuestToPosLink>()
                .Where(Restrictions.Eq(StatusProperty, GuestToPosLinkStatus.ReportedConfirmed))
                .List();
            foreach (GuestToPosLink link in reportedConfirmed) {
                Remove(session, link);
            }
        }

        /// <summary>
        /// Ids with no link, or whose link is already reported, are skipped. Unconfirmed becomes
        /// ReportedUnconfirmed and any other unreported status becomes ReportedConfirmed; each id
        /// costs its own query.
        /// </summary>
        public void SetReported(ISession session, IEnumerable<Guid> serverGuestIds) {
            foreach (Guid serverGuestId in serverGuestIds) {
                GuestToPosLink link = TryGetByServerGuestId(session, serverGuestId);
                if (link != null && !ReportedToMainStatuses.Contains(link.Status)) {
                    link.Status = link.Status == GuestToPosLinkStatus.Unconfirmed
                                      ? GuestToPosLinkStatus.ReportedUnconfirmed
                                      : GuestToPosLinkStatus.ReportedConfirmed;
                    Update(session, link);
                }
            }
        }

        /// <summary>
        /// Resets every guest's link to Unconfirmed and creates links for guests that have none.
        /// </summary>
        public void AddAllGuests(ISession session) {
            IList<Guest> guests = session.QueryOver<Guest>().List();
            // Building the map throws if two links point to the same guest id.
            Dictionary<Guid, GuestToPosLink> guestLinkMap = Repositories.GuestToPosLink.GetAll(session).ToDictionary(x => x.Guest.Id);
            foreach (Guest guest in guests) {
                GuestToPosLink link;
                if (guestLinkMap.TryGetValue(guest.Id, out link)) {
                    if (link.Status != GuestToPosLinkStatus.Unconfirmed) {
                        link.Status = GuestToPosLinkStatus.Unconfirmed;
                        Update(session, link);
                    }
                } else {
                    Add(session, new GuestToPosLink(guest, GuestToPosLinkStatus.Unconfirmed));
                }
            }
        }
    }
}
