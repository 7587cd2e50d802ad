using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Writes and read-only queries of programs go through one repository.
    /// </summary>
    public interface IProgramRepository : IRepository<Program>, IReadonlyRepository<Program>
    {
    }
}
