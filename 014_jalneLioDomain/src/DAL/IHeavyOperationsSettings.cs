/*
 * Read-only settings: an id plus the notification types that are blocked.
 */
using System;
using jalneLio.Common.Enums;

namespace jalneLio.Domain.DAL
{
    public interface IHeavyOperationsSettings
    {
        Guid Id { get; }

        BlockedNotificationType BlockedNotifications { get; }
    }
}
