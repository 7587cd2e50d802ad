/*
 * Marks a job that exposes a settable read-only session manager for injection.
 */
using System.Collections.Concurrent;
using Quartz;
using jalneLio.Common.Domain.DAL;

namespace jalneLio.Common.Hibernate.PeriodicalTasks.Interfaces
{
    public interface IReadOnlyJob
    {
        ISessionManager ReadOnlySessionManager { get; set; }
    }
}
