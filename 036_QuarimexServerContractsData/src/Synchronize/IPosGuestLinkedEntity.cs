using System;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// An entity sent by the POS that belongs to a guest the POS knows by its own id.
    /// </summary>
    public interface IPosGuestLinkedEntity
    {
        Guid? PosGuestId { get; }
    }
}
