namespace jalneLio.Domain.BO.Report
{
	/// <summary>
	/// Lower value means more frequent guests.
	/// </summary>
	public enum FrequencyGroup : byte
	{
		/// <summary>
		/// >= 4
		/// </summary>
		Four = 0,

		/// <summary>
		/// 3
		/// </summary>
		Three = 1,

		/// <summary>
		/// 2
		/// </summary>
		Two = 2,

		/// <summary>
		/// 1
		/// </summary>
		One = 3
	}
}
