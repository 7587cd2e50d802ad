namespace jalneLio.Common.Enums
{
	/// <summary>
	/// Kind of database session, each with its own session manager (timeouts, read-only).
	/// </summary>
	public enum SessionType
	{
		Default,
		Long,
		Short,
		HalfTime,
		Reports,
		ReadOnly
	}
}
