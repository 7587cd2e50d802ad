using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;

namespace jalneLio.Domain.DAL.Monitoring
{
    /// <summary>
    /// Last known states of the POS servers.
    /// </summary>
    public interface IPosServerStateRepository : IRepository<PosServerState>
    {
    }
}
