using jalneLio.Common.Domain.DAL;

namespace jalneLio.Domain.DAL.VirtualCardRequest
{
    /// <summary>
    /// Requests for virtual cards.
    /// </summary>
    public interface IVirtualCardRequestRepository : IRepository<jalneLio.Domain.BO.VirtualCardRequest>
    {
    }
}
