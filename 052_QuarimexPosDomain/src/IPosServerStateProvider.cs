namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Primitive
    /// </summary>
    public interface IPosServerStateProvider
    {
        /// <summary>
        /// ПОС server state
        /// </summary>
        PosServerState PosServerState { get; }
    }
}
