using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Archive;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Transaction statistics gathered before old transactions are archived.
    /// </summary>
    public interface ITransactionStatisticsRepository : IRepository<TransactionStatistics>
    {
    }
}
