/*
 * Counters for a batch of entity updates: callers bump the fields directly, a change in the
 * deleted flag feeds Deleted or Restored, and ToString reports all five.
 */
namespace jalneLio.Service.Contracts.Common
{
	public struct EntityUpdateStatistics
	{
		public int Count;
		public int Updated;
		public int Created;
		public int Deleted;
		public int Restored;

		public void IncrementDeletedOrRestored(bool oldIsDeletedFlag, bool newIsDeletedFlag)
		{
			// An unchanged flag counts as neither; false to true is a delete, true to false a
			// restore.
			if (oldIsDeletedFlag == newIsDeletedFlag)
			{
				return;
			}
			if (newIsDeletedFlag)
			{
				this.Deleted++;
				return;
			}
			this.Restored++;
		}

		public override string ToString()
		{
			return $"Processed: {this.Count}, updated: {this.Updated}, created: {this.Created}, deleted: {this.Deleted}, restored: {this.Restored}.";
		}
	}
}
