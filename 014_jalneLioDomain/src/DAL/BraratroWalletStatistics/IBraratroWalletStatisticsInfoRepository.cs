using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.BraratroWalletStatistics;

namespace jalneLio.Domain.DAL.BraratroWalletStatistics
{
    /// <summary>
    /// Collected wallet statistics.
    /// </summary>
    public interface IBraratroWalletStatisticsInfoRepository : IRepository<BraratroWalletStatisticsInfo>
    {
    }
}
