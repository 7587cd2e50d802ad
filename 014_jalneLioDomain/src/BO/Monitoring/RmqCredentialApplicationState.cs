namespace jalneLio.Domain.BO.Monitoring
{
	/// <summary>
	/// Stored as a byte; state of credential application on a POS client.
	/// </summary>
	public enum RmqCredentialApplicationState : byte
	{
		Pending = 0,

		Applied = 1,

		Rejected = 2,

		// Credentials never sent to the POS.
		Never = 3
	}
}
