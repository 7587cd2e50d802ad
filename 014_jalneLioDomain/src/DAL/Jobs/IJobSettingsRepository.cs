/*
 * Declares storage for job settings looked up by job name.
 */
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Jobs;

using NHibernate;

namespace jalneLio.Domain.DAL.Jobs
{
    public interface IJobSettingsRepository : IRepository<JobSettings>
    {
        JobSettings TryGetByName(ISession session, string jobName);

        bool Exists(ISession session, string jobName);
        /// <summary>
        /// Returns a bool rather than the stored entity, reporting the outcome of the conditional
        /// add.
        /// </summary>
        bool AddIfNotExists(ISession session, JobSettings jobSettings);
    }
}
