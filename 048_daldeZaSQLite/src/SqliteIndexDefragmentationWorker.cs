/*
 * An index defragmentation worker for SQLite that never proposes any work. It fixes the database
 * type to Sqlite, passes manual mode to the base class and always reports an empty rebuild list.
 */
using jalneLio.Common;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using System.Collections.Generic;

namespace daldeZa.SQLite
{
    public class SqliteIndexDefragmentationWorker : IndexDefragmentationWorker
    {
        protected override DbTypes DbType => DbTypes.Sqlite;

        /// <summary>
        /// The session provider, collector, checker and both thresholds are passed straight to the
        /// base. The two extra numeric base arguments are fixed at zero, and manualMode is true.
        /// </summary>
        public SqliteIndexDefragmentationWorker(
            SessionManagerProvider sessionManagerProvider,
            IIndexInfoCollector indexInfoCollector,
            IConditionsChecker conditionsChecker,
            float fragmentationMinThreshold,
            float fragmentationRebuildThreshold)
            : base(sessionManagerProvider, indexInfoCollector, conditionsChecker, fragmentationMinThreshold, fragmentationRebuildThreshold, 0L, 0, manualMode: true)
        {
        }

        /// <summary>
        /// Returns a new empty list with zero capacity on every call, so this method never selects
        /// an index for rebuild.
        /// </summary>
        public override IList<RebuildIndexInfo> GetIndexesToRebuild()
        {
            return new List<RebuildIndexInfo>(0);
        }
    }
}
