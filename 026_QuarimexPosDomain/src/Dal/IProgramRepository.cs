using System;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    public interface IProgramRepository : IRepository<Program>, IReadonlyRepository<Program>
    {
        long GetExternalProgramsMaxRevision(ISession session);

        void DeleteAllExternalPrograms(ISession session);

        int DeleteExternalProgramsBeforeDate(ISession session, DateTime date);
    }
}
