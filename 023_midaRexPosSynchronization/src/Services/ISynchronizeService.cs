using System.Threading;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// A synchronization with the main server (AbstractSynchronizeService).
    /// </summary>
    public interface ISynchronizeService
    {
        void Synchronize(bool needRecreateDb = false, CancellationToken cancellationToken = default(CancellationToken));
    }
}
