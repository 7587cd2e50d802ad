namespace jalneLio.Domain.BO.DaldeZa
{
	/// <summary>
	/// Issue requests start in Verification and end Rejected or Issued.
	/// </summary>
	public enum CardsIssueReuqestStatus
	{
		/// <summary>
		/// Выпуск карт ожидает подтверждения.
		/// </summary>
		Verification = 0,

		/// <summary>
		/// Выпуск карт отклонен.
		/// </summary>
		Rejected = 1,

		/// <summary>
		/// Выпуск карт был подтвержден.
		/// </summary>
		Issued = 2
	}
}
