using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Provider for POS-server generic state.
    /// </summary>
    public interface IPosServerStateProvider
    {
        /// <summary>
        /// Shared state of the POS server.
        /// </summary>
        PosServerState PosServerState { get; }
    }
}
