namespace Quarimex.Pos.Domain.BO
{
	/// <summary>
	/// Источник учётных данных для доступа к очереди сообщений
	/// </summary>
	public enum MqCredentialsSource
	{
		/// <summary>
		/// Positional values, with None equal to 0. New members must be appended.
		/// </summary>
		None,
		Front,
		Cloud
	}
}
