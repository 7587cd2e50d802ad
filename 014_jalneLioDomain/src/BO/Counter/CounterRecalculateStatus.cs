namespace jalneLio.Domain.BO.Counter
{
	/// <summary>
	/// Stored as short; describes how far a counter recalculation has gone.
	/// </summary>
	public enum CounterRecalculateStatus : short
	{
		None = 0,

		DiffsReady = 1,

		DiffsApplied = 2,

		BatchedInProgress = 3,

		// Staged (batched) recalculation finished or given up.
		StagingCompleted = 4,
		StagingAborted = 5
	}
}
