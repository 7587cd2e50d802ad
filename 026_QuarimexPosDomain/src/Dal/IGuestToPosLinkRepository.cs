using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Every member works in a session the caller supplies.
    /// </summary>
    public interface IGuestToPosLinkRepository : IRepository<GuestToPosLink, int>
    {
        IList<GuestToPosLink> GetNotReported(ISession session);

        IList<GuestToPosLink> GetAllForExportToMain(ISession session, int count);

        void AddLink(ISession session, Guest guest, GuestToPosLinkStatus status);

        /// <summary>
        /// Two overloads: one by local guest, one by main-server guest id.
        /// </summary>
        void AddOrUpdateLink(ISession session, Guest guest, GuestToPosLinkStatus status);

        void AddOrUpdateLink(ISession session, Guid guestMainServerId, GuestToPosLinkStatus status);

        void RemoveReportedConfirmed(ISession session);

        /// <summary>
        /// Takes main-server guest ids.
        /// </summary>
        void SetReported(ISession session, IEnumerable<Guid> serverGuestIds);

        void AddAllGuests(ISession session);
    }
}
