namespace jalneLio.Service.Contracts.Data.ApplicationMarket {
	public enum ServiceContractStatus {
		Unknown = 0,
		/// <summary>
		/// Сервис активен на текущий момент
		/// </summary>
		InProgress = 1,
		/// <summary>
		/// Сервис активен на текущий момент, но предусмотрена его остановка
		/// </summary>
		ShallStop = 2,
		/// <summary>
		/// Pending (3) sits between ShallStop and ShallStart and has no description.
		/// </summary>
		Pending = 3,
		/// <summary>
		/// Сервис остановлен, но предусмотрено его включение
		/// </summary>
		ShallStart = 4,
	}
}
