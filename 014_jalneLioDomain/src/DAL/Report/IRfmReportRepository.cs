using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Report;

namespace jalneLio.Domain.DAL.Report
{
    /// <summary>
    /// Stored RFM reports.
    /// </summary>
    public interface IRfmReportRepository : IRepository<RfmReport>
    {
    }
}
