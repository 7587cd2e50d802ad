using System;

namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// By which credentials the POS finds a guest at check-in; values as in the POS domain enum.
    /// </summary>
    [Flags]
    public enum GuestsCheckinMode
    {
        None = 0,
        Card = 1,
        Phone = 2,
        [Obsolete]
        FindFaceId = 4,
        CardAndPhone = Card | Phone
    }
}
