using jalneLio.Domain.BO.Archive;

namespace jalneLio.Domain.DAL.Archiving
{
    /// <summary>
    /// Progress of gathering transaction statistics per company.
    /// </summary>
    public interface IStatisticsGatheringRepository : IArchiveDataProcessingRepository<StatisticsGathering>
    {
    }
}
