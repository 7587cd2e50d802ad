using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Health check records of the database.
    /// </summary>
    public interface IHealthCheckRepository : IRepository<HealthCheck, long>
    {
    }
}
