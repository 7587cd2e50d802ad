namespace jalneLio.Domain.BO.Report
{
	/// <summary>
	/// Lower value means a more recent visit; day ranges follow each member.
	/// </summary>
	public enum RecencyGroup : byte
	{
		/// <summary>
		/// В виде дней: 0 - 2
		/// </summary>
		One = 0,

		/// <summary>
		/// В виде дней: 3 - 7
		/// </summary>
		Two = 1,

		/// <summary>
		/// В виде дней: 8 - 30
		/// </summary>
		Three = 2,

		/// <summary>
		/// В виде дней: остальное
		/// </summary>
		Four = 3
	}
}
