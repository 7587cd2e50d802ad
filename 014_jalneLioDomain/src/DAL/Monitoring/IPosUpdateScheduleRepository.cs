using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Monitoring;

namespace jalneLio.Domain.DAL.Monitoring
{
    /// <summary>
    /// Planned POS server updates.
    /// </summary>
    public interface IPosUpdateScheduleRepository : IRepository<PosUpdateSchedule>
    {
    }
}
