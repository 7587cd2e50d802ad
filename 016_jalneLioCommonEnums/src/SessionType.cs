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
		ReadOnly,

		// Session of an administrative task.
		Admin = 6,

		// Session of a task the server starts itself.
		System = 7
	}
}
