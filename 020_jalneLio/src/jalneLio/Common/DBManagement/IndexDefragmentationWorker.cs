using System;
using System.Collections.Generic;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Logging;
using NHibernate;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// Rebuilds (fragmentation at or above the rebuild threshold) or reorganizes the indexes the
	/// vendor worker selects, one at a time, and hands each result to TrySaveRebuildResult.
	/// </summary>
	public abstract class IndexDefragmentationWorker : IIndexDefragmentationWorker
	{
		private const string LogArea = "DbMaintenance";

		private static readonly ILog Log = DaldeZaLogManager.GetLogger(typeof(IndexDefragmentationWorker), LogArea);

		private readonly IConditionsChecker conditionsChecker;

		/// <summary>
		/// True when the indexes are maintained outside this worker: Run then does nothing.
		/// </summary>
		private readonly bool manualMode;

		protected IndexDefragmentationWorker(SessionManagerProvider sessionManagerProvider, IIndexInfoCollector indexInfoCollector,
			IConditionsChecker conditionsChecker, float fragmentationMinThreshold, float fragmentationRebuildThreshold,
			long maxIndexSizeToRebuildMb, int indexStatisticsIsActualDays, bool manualMode)
		{
			SessionManagerProvider = sessionManagerProvider;
			IndexInfoCollector = indexInfoCollector;
			this.conditionsChecker = conditionsChecker;
			FragmentationMinThreshold = fragmentationMinThreshold;
			FragmentationRebuildThreshold = fragmentationRebuildThreshold;
			// Kept in kilobytes: 500 MB gives 512000 KB.
			MaxIndexSizeToRebuildKb = maxIndexSizeToRebuildMb * 1024;
			IndexStatisticsIsActualDays = indexStatisticsIsActualDays;
			this.manualMode = manualMode;
		}

		protected abstract DbTypes DbType { get; }

		protected SessionManagerProvider SessionManagerProvider { get; }

		protected IIndexInfoCollector IndexInfoCollector { get; }

		protected float FragmentationMinThreshold { get; }

		protected float FragmentationRebuildThreshold { get; }

		protected long MaxIndexSizeToRebuildKb { get; }

		protected int IndexStatisticsIsActualDays { get; }

		public abstract IList<RebuildIndexInfo> GetIndexesToRebuild();

		public void Run()
		{
			using (var log = CreateLogger())
			{
				// Manual mode wins over the conditions checker and skips even the index query.
				if (manualMode)
				{
					log.Info("Indexes are maintained manually, defragmentation skipped.");
					return;
				}

				// A null checker means no conditions.
				if (conditionsChecker != null && !conditionsChecker.Check(out var description))
				{
					log.Info("Defragmentation skipped: " + description);
					return;
				}

				var indexes = GetIndexesToRebuild();
				log.Info($"{indexes.Count} indexes to defragment.");
				foreach (var index in indexes)
				{
					var whenStarted = SystemTime.Now;
					Exception error = null;
					// Each index runs in its own transaction on
					// SessionManagerProvider.LongOrDefault. A failure is logged, and the loop goes
					// on to the next index.
					try
					{
						SessionManagerProvider.LongOrDefault.RunTransacted(session => session
							.CreateSQLQuery(GetDefragmentationSql(session, index))
							.ExecuteUpdate());
					}
					catch (Exception ex)
					{
						error = ex;
						log.Error(ex, $"Defragmentation of {index} failed.");
					}

					// Called after success and failure alike, with a null error on success.
					TrySaveRebuildResult(index, Log, whenStarted, error);
				}
			}
		}

		/// <summary>
		/// Does nothing here, so results are stored only where an override does it.
		/// </summary>
		protected virtual void TrySaveRebuildResult(RebuildIndexInfo indexInfo, ILog logger, DateTime whenStarted, Exception error)
		{
		}

		/// <summary>
		/// One partition by default, so no PARTITION clause is written unless an override counts
		/// more.
		/// </summary>
		protected virtual int GetPartitionsCount(ISession session, RebuildIndexInfo indexInfo)
		{
			return 1;
		}

		protected ExtendedLogger CreateLogger()
		{
			return new ExtendedLogger(Log, LogArea);
		}

		/// <summary>
		/// SQL Server syntax; a partitioned index is handled one partition at a time.
		/// </summary>
		private string GetDefragmentationSql(ISession session, RebuildIndexInfo index)
		{
			// Only SQL Server variants are allowed. The throw for other vendors is caught and
			// logged per index in Run.
			if (DbType != DbTypes.MsSql && DbType != DbTypes.LocalDb && DbType != DbTypes.SqlAzure)
			{
				throw new NotSupportedException($"Index defragmentation is not supported for {DbType}.");
			}

			// Fragmentation equal to the threshold already rebuilds: with threshold 30, 30% gives
			// REBUILD and 29.9% gives REORGANIZE.
			var action = index.AvgFragmentationPercent >= FragmentationRebuildThreshold ? "REBUILD" : "REORGANIZE";
			var partition = GetPartitionsCount(session, index) > 1 ? " PARTITION = " + index.PartitionNumber : string.Empty;
			// Closing brackets are doubled so a name like "a]b" stays one bracketed identifier.
			return $"ALTER INDEX [{index.IndexName.Replace("]", "]]")}] ON [{index.SchemaName.Replace("]", "]]")}].[{index.TableName.Replace("]", "]]")}] {action}{partition}";
		}
	}
}
