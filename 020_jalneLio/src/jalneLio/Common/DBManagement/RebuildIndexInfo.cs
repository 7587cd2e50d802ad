using System;

namespace jalneLio.Common.DBManagement
{
	/// <summary>
	/// A collected index fragmentation row and the result of rebuilding that index.
	/// </summary>
	public class RebuildIndexInfo : DbIndexInfo
	{
		public RebuildIndexInfo()
		{
		}

		public RebuildIndexInfo(DbIndexInfo index, DateTime whenCollected)
		{
			ObjectId = index.ObjectId;
			TableName = index.TableName;
			SchemaName = index.SchemaName;
			IndexId = index.IndexId;
			IndexName = index.IndexName;
			PartitionNumber = index.PartitionNumber;
			AvgFragmentationPercent = index.AvgFragmentationPercent;
			IndexSizeKb = index.IndexSizeKb;
			WhenCollected = whenCollected;
		}

		/// <summary>
		/// 0 until the row is saved.
		/// </summary>
		public virtual long Id { get; set; }

		public virtual DateTime WhenCollected { get; set; }

		public virtual RebuildIndexStatus RebuildStatus { get; set; }

		public virtual DateTime? WhenProcessed { get; set; }

		/// <summary>
		/// Milliseconds the rebuild took.
		/// </summary>
		public virtual long? ExecutionTime { get; set; }

		public virtual string Error { get; set; }
	}
}
