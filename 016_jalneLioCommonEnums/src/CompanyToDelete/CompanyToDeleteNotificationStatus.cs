using System;

namespace jalneLio.Common.Enums.CompanyToDelete
{
    /// <summary>
    /// Flags of the notices already sent about a planned company deletion.
    /// </summary>
    [Flags]
    public enum CompanyToDeleteNotificationStatus
    {
        SentNone = 0,
        SentUpcomingDeletion = 1
    }
}
