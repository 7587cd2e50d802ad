/*
 * Reads fragmentation and size figures for each index partition from SQL Server's index and
 * partition statistics views and passes them to SaveIndexesInfo from the base collector. Run first
 * confirms that the database is MS SQL or SQL Azure; for any other type it logs a warning and
 * returns an empty list. Otherwise it holds a process-wide lock while it reads the rows in their
 * own transaction. If no rows come back it logs an error and saves nothing; otherwise it saves the
 * rows and returns them.
 */
using System.Collections.Generic;
using jalneLio.Common.DBManagement;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Common.Logging;

namespace daldeZa.MsSql
{
    public class MsSqlIndexInfoCollector : BaseIndexInfoCollector
    {
        /// <summary>
        /// Size in KB takes the larger of reserved and used pages per row, sums them, then
        /// multiplies by 8000 and divides by 1024 as integers, so 3 pages give 24000 / 1024 = 23.
        /// Rows with a null index name (heaps) and allocation units other than in-row data are left
        /// out.
        /// </summary>
        private const string IndexesInfoQuery = @"SELECT
    frag.object_id AS ObjectId,
	o.name as TableName,
	s.name as SchemaName,
    frag.index_id AS IndexId,
	i.name as IndexName,
    frag.partition_number AS PartitionNumber,
    frag.avg_fragmentation_in_percent AS AvgFragmentationPercent,
	stat.IndexSizeKb as IndexSizeKb
FROM sys.dm_db_index_physical_stats (DB_ID(), NULL, NULL , NULL, 'LIMITED') frag
INNER JOIN sys.objects AS o ON o.object_id = frag.object_id
INNER JOIN sys.schemas AS s ON s.schema_id = o.schema_id
INNER JOIN sys.indexes AS i ON i.object_id = frag.object_id AND i.index_id = frag.index_id
INNER JOIN (
	select ps.index_id, ps.object_id, ps.partition_number,
		sum(case when ps.reserved_page_count > ps.used_page_count then ps.reserved_page_count else ps.used_page_count end) * 8000 / 1024 as IndexSizeKb
	from sys.dm_db_partition_stats ps 
	group by ps.index_id, ps.object_id, ps.partition_number, ps.used_page_count, ps.reserved_page_count
) stat on stat.object_id = i.object_id and stat.index_id = i.index_id and stat.partition_number = frag.partition_number
WHERE i.name IS NOT NULL
    and frag.alloc_unit_type_desc = 'IN_ROW_DATA';";

        /// <summary>
        /// Static, so every collector instance in the process shares it, and runs never overlap in
        /// reading and saving.
        /// </summary>
        private static readonly object LockObj = new object();

        public override IList<DbIndexInfo> Run(ISessionManager sessionManager)
        {
            using (var log = CreateLog())
            {
                if(HibernateUtil.GetDBType() != DbTypes.MsSql && HibernateUtil.GetDBType() != DbTypes.SqlAzure)
                {
                    log.Warn("Non MS SQL db is used, skipping indexes info collector run.");
                    return new List<DbIndexInfo>();
                }

                lock (LockObj)
                {
                    IList<DbIndexInfo> indexInfos;
                    using (log.LogExecutionTime("Getting fragmentation index infos"))
                    {
                        // this is an optimistic query, so slightly older info is totally fine
                        // getting the info in a separate transaction, so it doesn't lock the table for the whole duration of collecting the info
                        indexInfos = sessionManager.CallTransacted(session => session.CreateSQLQuery(IndexesInfoQuery).ListTransformed<DbIndexInfo>());
                    }

                    // An empty result is returned without calling SaveIndexesInfo.
                    if (indexInfos.Count == 0)
                    {
                        log.Error("No index info found.");
                        return indexInfos;
                    }

                    SaveIndexesInfo(sessionManager, indexInfos);

                    return indexInfos;
                }
            }
        }
    }
}
