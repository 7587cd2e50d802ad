namespace jalneLio.Common.Domain
{
	/// <summary>
	/// Предназначен для информирования клиентов об изменениях состояния процесса обработки исторических данных.
	/// </summary>
	public interface IArchiveDataProcessingNotifier
	{
		/// <summary>
		/// Tells clients that historical-data processing for entity type T was aborted for a
		/// company.
		/// </summary>
		void NotifyOperationAborted<T>(short companyId) where T : class;
	}
}
