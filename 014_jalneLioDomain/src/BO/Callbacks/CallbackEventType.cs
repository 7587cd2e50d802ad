namespace jalneLio.Domain.BO.Callbacks
{
	/// <summary>
	/// The event payload identifier depends on the type, as noted per member.
	/// </summary>
	public enum CallbackEventType : byte
	{
		/// <summary>
		/// содержит DaldeZaTransaction.Id
		/// </summary>
		Transaction = 1,

		/// <summary>
		/// содержит Organization.Id
		/// </summary>
		GuestSubscription = 2
	}
}
