/*
 * Declares storage for system events and the entities each event changed. Events are read by
 * organization, optionally by type, or in batches of new and old not-sent events, then marked as
 * sent, failed, unoptimized or partially sent by a list of ids.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.SystemEvents;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISystemEventChangedEntityRepository : IRepository<SystemEventChangedEntity>
    {
        IList<SystemEventChangedEntity> GetBySystemEvent(ISession session, Guid systemEventId);
        IList<SystemEventChangedEntity> GetBySystemEvents(ISession session, List<Guid> systemEventId);

        /// <summary>
        /// CountBySystemEvents returns one total for the whole list, while GetEventsEntitiesCount
        /// returns a separate count for each event id.
        /// </summary>
        Int32 CountBySystemEvents(ISession session, List<Guid> systemEventId);
        Dictionary<Guid, Int32> GetEventsEntitiesCount(ISession session, List<Guid> systemEventId);
    }

    public interface ISystemEventRepository : IRepository<SystemEvent>
    {
        IList<SystemEvent> GetByOrganizationId(ISession session, Guid organizationId);
        IList<SystemEvent> GetByOrganizationId(ISession session, Guid organizationId, SystemEventType eventType);
        IList<SystemEvent> GetNewNotSentEvents(ISession session, int batchSize);
        IList<SystemEvent> GetOldNotSentEvents(ISession session, int batchSize);

        void MarkSentEvents(ISession session, List<Guid> guids);
        void MarkFailedToSendEvents(ISession session, List<Guid> guids);
        void MarkUnoptimizedEvents(ISession session, List<Guid> guids);
        void MarkPartiallySentEvents(ISession session, List<Guid> guids);
    }
}
