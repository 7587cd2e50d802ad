/*
 * Certificate data access that takes an NHibernate session on each call, offering a lookup by
 * number, a lookup by id limited to usable certificates, and a listing of certificates with no
 * local guest filled in.
 */
using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO.Certificate;

namespace Quarimex.Pos.Domain.Dal
{
    public interface ICertificateRepository : IRepository<Certificate>, IReadonlyRepository<Certificate>
    {
        Certificate TryGetByNumber(ISession session, string number);

        Certificate TryGetUsableById(ISession session, Guid id);

        IList<Certificate> GetAllWithNotFilledLocalGuest(ISession session);
    }
}
