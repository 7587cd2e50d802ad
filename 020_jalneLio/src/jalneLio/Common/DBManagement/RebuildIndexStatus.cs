namespace jalneLio.Common.DBManagement
{
	public enum RebuildIndexStatus
	{
		/// <summary>
		/// Collected, not processed yet.
		/// </summary>
		None = 0,
		Ok = 1,
		Fail = 2
	}
}
