/*
 * Selects SQL Server indexes to rebuild and records each rebuild's outcome, building on
 * IndexDefragmentationWorker. GetIndexesToRebuild reads the newest collection date in
 * RebuildIndexInfo, runs the index info collector when that date is missing or too old, and then
 * selects rows with RebuildStatus 0 that exceed the fragmentation threshold and stay under the
 * size limit. TrySaveRebuildResult writes status, timing and error back to the same table.
 * GetPartitionsCount caches partition counts per object and index for the worker's lifetime.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using NHibernate;
using jalneLio.Common.Logging;

namespace daldeZa.MsSql
{
    public class MsSqlIndexDefragmentationWorker : IndexDefragmentationWorker
    {
        private const string PartitionsCountQuery = @"SELECT partitionsCount = count (1)
FROM sys.partitions
WHERE object_id = :objectId AND index_id = :indexId";

        private const string IndexesToRebuildSql = @"SELECT * 
FROM RebuildIndexInfo
WHERE WhenCollected > :whenCollected 
    AND RebuildStatus = 0
    AND AvgFragmentationPercent > :minFragmentation
    AND IndexSizeKb < :maxSize;";

        private const string MaxIndexStatisticsDateSql = "SELECT MAX(WhenCollected) AS WhenCollected FROM RebuildIndexInfo;";
        
        /// <summary>
        /// Cache filled by GetPartitionsCount, keyed by object id and index id; entries are never
        /// removed.
        /// </summary>
        private readonly Dictionary<(int objectId, int indexId), int> partitions = new Dictionary<(int objectId, int indexId), int>();

        public MsSqlIndexDefragmentationWorker(SessionManagerProvider sessionManagerProvider, IIndexInfoCollector indexInfoCollector, 
            IConditionsChecker conditionsChecker, float fragmentationMinThreshold, float fragmentationRebuildThreshold, long maxIndexSizeToRebuildMb, int indexStatisticsIsActualDays, bool indexesMaintainedExternally)
            : base(sessionManagerProvider, indexInfoCollector, conditionsChecker, fragmentationMinThreshold, fragmentationRebuildThreshold, maxIndexSizeToRebuildMb, indexStatisticsIsActualDays, indexesMaintainedExternally)
        {
        }

        protected override DbTypes DbType => DbTypes.MsSql;

        public override IList<RebuildIndexInfo> GetIndexesToRebuild()
        {
            // Whole days are compared, so the time of day is dropped from both now and the last
            // collection time.
            var now = SystemTime.Now.Date;

            var lastStatisticsDate = SessionManagerProvider.Short.CallTransacted(session =>
                {
                    var value = session.CreateSQLQuery(MaxIndexStatisticsDateSql).UniqueResult<DateTime?>();
                    return value?.Date;
                });

            // This is the oldest collection day still counted as current. With
            // IndexStatisticsIsActualDays 3 and today the 10th it is the 8th, so statistics from
            // the 8th, 9th or 10th are reused and anything older triggers a new collection.
            var actualDate = now.AddDays(-IndexStatisticsIsActualDays + 1);
            if (!lastStatisticsDate.HasValue || lastStatisticsDate.Value < actualDate)
            {
                using (var log = CreateLogger())
                {
                    log.Info($"No actual indexes fragmentation info for last {IndexStatisticsIsActualDays} days. Starting index info collector.", nameof(GetIndexesToRebuild));
                    // Collection runs on the Long session manager, separate from the Short one
                    // used for the lookups. Afterwards actualDate becomes today, so only rows
                    // written after midnight by this run are selected.
                    IndexInfoCollector.Run(SessionManagerProvider.Long);
                    actualDate = now;
                }
            }
            else
            {
                // Otherwise the query filters from midnight of the latest collection day, which
                // includes that day's rows.
                actualDate = lastStatisticsDate.Value;
            }

            // Selects rows newer than actualDate with RebuildStatus 0, fragmentation above
            // FragmentationMinThreshold and size below MaxIndexSizeToRebuildKb, mapped to
            // RebuildIndexInfo.
            return
                SessionManagerProvider.Short.CallTransacted(
                    session =>
                    session.CreateSQLQuery(IndexesToRebuildSql)
                        .SetDateTime("whenCollected", actualDate)
                        .SetDouble("minFragmentation", FragmentationMinThreshold)
                        .SetInt64("maxSize", MaxIndexSizeToRebuildKb)
                        .ListTransformed<RebuildIndexInfo>());
        }

        protected override void TrySaveRebuildResult(RebuildIndexInfo indexInfo, ILog logger, DateTime whenStarted, Exception error)
        {
            try
            {
                indexInfo.WhenProcessed = whenStarted;
                // ExecutionTime is the number of milliseconds from whenStarted to now. A null
                // error gives status Ok with no message, and an exception gives Fail with its
                // message.
                indexInfo.ExecutionTime = (long)(SystemTime.Now - whenStarted).TotalMilliseconds;
                indexInfo.Error = error?.Message;
                indexInfo.RebuildStatus = error == null ? RebuildIndexStatus.Ok : RebuildIndexStatus.Fail;

                SessionManagerProvider.Default.RunTransacted(session =>
                {
                    // A positive Id means the row already exists and is updated; otherwise it is
                    // inserted.
                    if (indexInfo.Id > 0)
                    {
                        session.Update(indexInfo);
                    }
                    else
                    {
                        session.Save(indexInfo);
                    }
                });
            }
            catch (Exception ex)
            {
                // Save failures are logged and swallowed, so a failed write does not stop the
                // caller's processing.
                logger.Error($"Failed to save index rebuild result for {indexInfo}.", ex);
            }
        }

        protected override int GetPartitionsCount(ISession session, RebuildIndexInfo indexInfo)
        {
            // Repeated calls for the same index skip the sys.partitions query, and a cached count
            // is not refreshed if the partitions change later.
            if (partitions.TryGetValue((indexInfo.ObjectId, indexInfo.IndexId), out var result))
            {
                return result;
            }

            result = session.CreateSQLQuery(PartitionsCountQuery).SetParameter("objectId", indexInfo.ObjectId).SetParameter("indexId", indexInfo.IndexId).UniqueResult<int>();
            this.partitions[(indexInfo.ObjectId, indexInfo.IndexId)] = result;
            return result;
        }
    }
}
