/*
 * Declares generic storage for links between a POS id and a specific login info record, for any
 * link type derived from AbstractSpecificLoginInfoToPosIdLink. AddIfNotExists takes a factory that
 * builds the link from the record and the POS id, and GetSpecificLoginInfoIdsPage pages record ids
 * for a POS id after a nullable last id.
 */
using System;
using System.Collections.Generic;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.DaldeZa;

using NHibernate;

namespace jalneLio.Domain.DAL
{
    public interface ISpecificLoginInfoToPosIdLinkRepository<T> : IRepository<T> where T : AbstractSpecificLoginInfoToPosIdLink, IEntity
    {
        bool LinkExists(ISession session, Guid posId, Guid sliId);
        T TryGet(ISession session, Guid posId, Guid sliId);
        void AddIfNotExists(ISession session, Guid posId, Guid sliId, Func<SpecificLoginInfo, Guid, T> createNewLink);
        void AddIfNotExists(ISession session, Guid posId, SpecificLoginInfo sli, Func<SpecificLoginInfo, Guid, T> createNewLink);
        void RemoveIfExists(ISession session, Guid posId, Guid sliId);
        IList<T> GetByPosId(ISession session, Guid posId);

        IList<Guid> GetSpecificLoginInfoIdsPage(ISession session, Guid posId, Guid? afterSpecificLoginInfoId, int pageSize);
        void RemoveBySpecificLoginId(ISession session, Guid sliId);
    }
}
