using System.Threading;

namespace midaRex.Pos.Synchronization.Services
{
    /// <summary>
    /// Polls the main server for the commands queued for this POS and carries them out.
    /// </summary>
    public interface IServerCommandsService
    {
        void ProcessServerCommands(CancellationToken cancellationToken = default(CancellationToken));
    }
}
