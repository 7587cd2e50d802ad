namespace jalneLio.Domain.BO.MetricEvent
{
	/// <summary>
	/// Stored as a byte.
	/// </summary>
	public enum MetricEventType : byte
	{
		/// <summary>
		/// Число активных гостей в организации
		/// </summary>
		ActiveGuestsAmount = 0,

		/// <summary>
		/// Посещение гостя
		/// </summary>
		GuestVisit = 1
	}
}
